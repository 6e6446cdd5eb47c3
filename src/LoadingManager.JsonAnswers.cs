/*
 * Parses JSON replies from the game server into two private record types and blocks entry to the
 * game for banned members. CheckNotBanned reads a member reply as JsonMember and switches to an
 * error scene when that reply is banned. LoadData parses the first part of the auth reply as
 * JsonAuth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public partial class LoadingManager : MonoBehaviour {

    /// <summary>
    /// Returns false only when text is non-empty, parses with an empty error_msg and has a non-zero
    /// ban_code, and it starts the scene load before returning. Empty text, or any other parsed
    /// combination, returns true, so a reply that carries an error message never counts as banned
    /// here.
    /// </summary>
    public bool CheckNotBanned(string text)
    {
        //not empty
        if (!text.Equals(string.Empty))
        {
            JsonMember member = JsonUtility.FromJson<JsonMember>(text);
            //empty
            if (member.error_msg == string.Empty && member.ban_code != 0)
            {
                SceneManager.LoadScene("getErrorCode");
                return false;
            }
        }
        return true;
    }


    [System.Serializable]
    private class JsonAuth{
        /// <summary>
        /// -1 is the same value LoadData writes into MemberNo when authentication fails.
        /// </summary>
        public int mb_no = -1;
        public int time;
        public string token = string.Empty;
        public bool reset = false;
        public string version_state = string.Empty;
        public int challenge_rank = 0;
        public int story_rank = 0;
        public string error_msg = string.Empty;
    }
 
    [System.Serializable]
    private class JsonMember
    {
        /// <summary>
        /// coin, score and exp are strings rather than numbers, so any arithmetic on them needs a
        /// parse first; coin starts at "200".
        /// </summary>
        public string coin = "200";
        public int point = 0;
        public string score = "0";
        public string exp = "0";
        public int cash = 0;

        public int challenge_best_level = 0;
        public int challenge_map_index = 0;
        public string challenge_stages = string.Empty;

        public int current_stage_index = 0;
        public int current_map_index = 0;

        public int point_damage_level = 0;
        public int point_cri_damage_level = 0;
        public int point_cri_rate_level = 0;
        public int point_coin_plus_level = 0;

        public string obtain_box_data = string.Empty;
        
		public string obtain_mask_data = string.Empty;
        public int obtain_mask_used_index = -1;
        
        public string skill_level_array = string.Empty;
        public int skill_unlock_level = 1;
        public string skill_used_array = string.Empty;
        public int point_attack_speed_level = 0;
        public string error_msg = string.Empty;
        /// <summary>
        /// 0 is the value CheckNotBanned treats as not banned.
        /// </summary>
        public int ban_code = 0;
        public string message = string.Empty;
    }
}
