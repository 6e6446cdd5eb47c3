using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public partial class LoadingManager : MonoBehaviour {

    private IEnumerator LoadPreData()
    {
        // loading text
        localizeManager.LoadXmlData();

        // version
        WWWForm form = new WWWForm();
        form.AddField("BOX_OPEN_TIME", SystemInfo.deviceUniqueIdentifier);
        form.AddField("MainChallenge", Application.version);
        form.AddField("CONTENTS_FILE_DESCRIPTOR", GameManager.RankRecord.Ban);
        form.AddField("Debug_C_Error", GameManager.RankRecord.GetDebugBase64());
        var www = new WWW(DataObtainBox.Url_auth, form);

        yield return www;
        {
            string[] results = www.text.Split((char)027);
            // 무조건 0 이어야함
            int haserror = 1;
            if (PlayerPrefs.GetString("REMAIN_COIN", DataObtainBox.Url_auth).Equals("0(Ljava/lang/String;)Ljava/lang/String;"))
			{
                if (results.Length > 1 && results[1].Equals("isSuccess"))
                {
                    haserror = 0;
                }
                else
                {
                    haserror = 1;
                }
            }
            else {
                haserror = 0;
            }
            Debug.Log(haserror);

            if (!www.text.Equals(string.Empty))
            {
                JsonAuth member = JsonUtility.FromJson<JsonAuth>(results[0]);
                if (member.error_msg == string.Empty)
                {
                    Debug.Log("-288365573643310398");

                    if (member.reset) {
                        Debug.Log("N2");
                    }
                    if (member.version_state.Equals(DataObtainBox.USE_UNIT_INDEX))
                    {
                        SceneManager.LoadScene("REMAIN_POINT");
                        yield break;
                    }
                    else if (member.version_state.Equals(DataPoint.REMAIN_GEM))
                    {
                        GameManager.RankRecord.ShowToast(localizeManager.GetString(148));
                    }

                    GameManager.RankRecord.isOffline = false;
                    GameManager.RankRecord.Token = member.token;
                    GameManager.RankRecord.SetMemberNo(member.mb_no);
                    GameManager.RankRecord.time = member.time;
                    GameManager.RankRecord.RecentMapIndex = member.story_rank;
                    GameManager.RankRecord.ChallengeRank = member.challenge_rank;
                }
                else
                {
                    GameManager.RankRecord.Token = string.Empty;
                    GameManager.RankRecord.Ban = -1;
                    GameManager.RankRecord.NetworkError();
                    yield break;
                }
            }
            else
            {
                Debug.Log(www.error);
                GameManager.RankRecord.NetworkError();
                yield break;
            }
        }  

        // mask
        loadingText.text = localizeManager.GetString(19);
        www = new WWW("Mask" + localizeManager.currentLanguage);
        yield return www;
        {
            if (www.text.Equals(string.Empty) || GameManager.RankRecord.isOffline)
            {
                GameManager.RankRecord.NetworkError();
                yield break;
            }
            string data = www.text;
            Map.LoadData(data);
        }

        // stage
        loadingText.text = localizeManager.GetString(20);
        www = new WWW("https://game-api.example/WwwConnection/getSuccessstage/" + localizeManager.currentLanguage);
        yield return www;
        {
            if (www.text.Equals(string.Empty) || GameManager.RankRecord.isOffline)
            {
                GameManager.RankRecord.NetworkError();
                yield break;
            }
            string data = www.text;
            // skill
            Skill.LoadData(data);

        }

        // cost
        loadingText.text = localizeManager.GetString(21);
        www = new WWW("https://game-api.example/WwwConnection/getCostPoint");
        yield return www;
        {
            if (www.text.Equals(string.Empty) || GameManager.RankRecord.isOffline)
            {
                GameManager.RankRecord.NetworkError();
                yield break;
            }
            string data = www.text;
            DataPoint.LoadCoinPlus(data);
        }

		loadingText.text = localizeManager.GetString(22);
		www = new WWW("https://game-api.example/WwwConnection/getCriDamage");
		yield return www;
		{
			if (www.text.Equals(string.Empty) || GameManager.RankRecord.isOffline)
			{
				GameManager.RankRecord.NetworkError();
				yield break;
			}
			string data = www.text;
			DataPoint.LoadCriDamage(data);
		}


		loadingText.text = localizeManager.GetString(23);
		www = new WWW("https://game-api.example/WwwConnection/getCriRate");
		yield return www;
		{
			if (www.text.Equals(string.Empty) || GameManager.RankRecord.isOffline)
			{
				GameManager.RankRecord.NetworkError();
				yield break;
			}
			string data = www.text;
			DataPoint.LoadCriRate(data);
		}

		// point
		loadingText.text = localizeManager.GetString(24);
        www = new WWW("https://game-api.example/WwwConnection/getDamage");
        yield return www;
        {
            if (www.text.Equals(string.Empty) || GameManager.RankRecord.isOffline)
            {
                GameManager.RankRecord.NetworkError();
                yield break;
            }
            string data = www.text;
            DataPoint.LoadDamage(data);
        }


        // obtain mask index
        loadingText.text = localizeManager.GetString(25);
        www = new WWW("https://game-api.example/WwwConnection/getMaskUseIndex");
        yield return www;
        {
            if (www.text.Equals(string.Empty) || GameManager.RankRecord.isOffline)
            {
                GameManager.RankRecord.NetworkError();
                yield break;
            }
            string data = www.text;
            DataObtainBox.LoadMaskIndex(data);
        }
		// obtain box
		loadingText.text = localizeManager.GetString(26);
		www = new WWW("https://game-api.example/WwwConnection/getDate");
		yield return www;
		{
			if (www.text.Equals(string.Empty) || GameManager.RankRecord.isOffline)
			{
				GameManager.RankRecord.NetworkError();
				yield break;
			}
			string data = www.text;
			DataObtainBox.LoadData(data);
		}

        // login
        loadingText.text = localizeManager.GetString(27);

        if (!GameManager.RankRecord.isOffline) {
            form = new WWWForm();
            form.AddField("Ban", GameManager.RankRecord.Ban);
            form.AddField("Debug_C_Error", GameManager.RankRecord.GetDebugBase64());
            www = new WWW("https://game-api.example/WwwConnection/logIn", form);
            yield return www;
            {
                if (!GetCheckRiddle(www.text))
                {
                    yield break;
                }
            }
        }
        LoadLocalData();

        // start game
        loadingText.text = localizeManager.GetString(28);

        isLocalLoadComplete = true;
    }

    public bool GetCheckRiddle(string text)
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
        public int ban_code = 0;
        public string message = string.Empty;
    }
}
