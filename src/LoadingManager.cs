/*
 * Restores player progress into the static Skill, Mask, Pet and ChallengeBox holders, either from
 * PlayerPrefs or from a JSON member record, and then refreshes the mask UI through GameManager.
 * Both load paths follow the same order: skill levels, used skills, masks, pets, the mask UI
 * refresh, and then boxes. The server path can also show a server message, and it switches to the
 * Ban scene when the record's ban code is nonzero. CheckBanCode runs only that ban check.
 * SetTestData fills PlayerPrefs with a fixed save that covers the keys LoadLocalData reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Text;

public partial class LoadingManager : MonoBehaviour {

    [SerializeField]
    private Text loadingText;

    public LocalizeManager localizeManager;

    public bool isLocalLoadComplete = false;

    [SerializeField]
    private Text deviceIdText;

    private const string DataBoxPathPrefix = "wb/data/DataBox_";
    private const string DataChallengePath = "wb/data/DataChallenge";
    private const string DataMapPathPrefix = "wb/data/DataMap_";
    private const string DataMaskPathPrefix = "wb/data/DataMask_";
    private const string DataPetPathPrefix = "wb/data/DataPet_";
    private const string DataObtainBoxPath = "wb/data/DataObtainBox";
    private const string AttackSpeedPointPath = "wb/data/DataPoint.AttackSpeed";
    private const string CoinPlusPointPath = "wb/data/DataPoint.CoinPlus";
    private const string CriDamagePointPath = "wb/data/DataPoint.CriDamage";
    private const string CriRatePointPath = "wb/data/DataPoint.CriRate";
    private const string DamagePointPath = "wb/data/DataPoint.Damage";
    private const string DataSkillPathPrefix = "wb/data/DataSkill_";
    private const string SkillUnlockPath = "wb/data/DataSkill.Unlock";
    private const string GameManagerExpPath = "wb/data/GameManager.Exp";

    private void SetTestData()
    {
        // =====
        // 현재 재화
        // =====
        PlayerPrefs.SetString("REMAIN_COIN", "3514579");
        PlayerPrefs.SetInt("REMAIN_POINT", 0);
        PlayerPrefs.SetInt("REMAIN_CASH", 399);
        PlayerPrefs.SetInt("REMAIN_TROLLTOKEN", 222);

        // =====
        // 경험치
        // =====
        PlayerPrefs.SetString("CURRENT_EXP", "274867692");

        // =====
        // 챌린지
        // =====
        PlayerPrefs.SetInt("CHALLENGE_BEST_LEVEL", 32);

        // =====
        // 스킬
        // =====
        PlayerPrefs.SetInt("UNLOCK_LEVEL", 4);

        // This is a comma-separated list of 17 values, handed unchanged to Skill.LoadLevel when
        // LoadLocalData runs.
        PlayerPrefs.SetString("SKILL_DATA", "0,15,15,10,0,15,0,15,10,15,1,15,15,6,0,0,14");

        // Five comma-separated values, one of them -1, read back by Skill.LoadUsedData.
        PlayerPrefs.SetString("USE_SKILL", "0,1,12,13,-1");

        // =====
        // 스텟
        // =====
        PlayerPrefs.SetInt("ATTACK_SPEED_LEVEL", 40);
        PlayerPrefs.SetInt("COIN_PLUS_LEVEL", 70);
        PlayerPrefs.SetInt("DAMAGE_LEVEL", 340);
        PlayerPrefs.SetInt("CRITICAL_DAMAGE_LEVEL", 20);
        PlayerPrefs.SetInt("CRITICAL_RATE_LEVEL", 34);

        // =====
        // 스토리 진행 상황
        // =====
        PlayerPrefs.SetString("CHALLENGE_STAGES", "30,30,40,50,50,50,0,0,0,0,");
        PlayerPrefs.SetInt("CHALLENGEABLE_MAP_INDEX", 5);
        PlayerPrefs.SetInt("CURRENT_MAP_INDEX", 5);
        PlayerPrefs.SetInt("CURRENT_STAGE_INDEX", 50);
        PlayerPrefs.SetInt("STORY_SCORE", 0);

        // =====
        // 챌린지
        // =====
        PlayerPrefs.SetInt("CHALLENGE_BEST_LEVEL", 80);

        // =====
        // 마스크
        // =====
        PlayerPrefs.SetString("OBTAIN_MASK", "6	3	18	262144000000	19.56108	9.24141	0.5	18.84387	1	1	1\n9	3	0	1000000	1	4.38	0.3540659	9.658216	1	5.150581	1\n10	3	17	131072000000	24.59216	10.24531	1	1	11.48345	11.92832	1\n10	3	0	1000000	14.5484	5.82	0.459465	1	6.442895	1	1\n15	0	0	10000	1	5.775	1	1	1	1	1\n7	0	0	10000	1	1.68	1	1	1	1	1\n13	0	0	10000	1	1.545	1	1	1	1	1\n13	0	0	10000	1	2.535	1	1	1	1	1\n2	0	0	10000	1	4.695	1	1	1	1	1\n16	2	0	200000	1	4.74	1	11.45655	1	1	3.212115\n");
        // The mask string above holds ten newline-terminated rows of tab-separated numbers. This
        // index is passed with that string to Mask.Load.
        PlayerPrefs.SetInt("OBTAIN_MASK_USE_INDEX", 1);

        // =====
        // 펫
        // =====
        PlayerPrefs.SetString("OBTAIN_PET_DATA", string.Empty);
        // An empty pet string paired with -1 matches the defaults LoadLocalData uses when these
        // keys are missing.
        PlayerPrefs.SetInt("OBTAIN_PET_USE_INDEX", -1);

        // =====
        // box
        // =====
        PlayerPrefs.SetString("OBTAIN_BOX", "0,78,1504152217\n0,79,1504152217\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n");
    }

    public void LoadLocalData()
    {
        // Each read falls back to an empty string, or to -1 for the in-use indexes, when the key
        // has never been written.
        Skill.LoadLevel(PlayerPrefs.GetString("SKILL_DATA", string.Empty));
        Skill.LoadUsedData(PlayerPrefs.GetString("USE_SKILL", string.Empty));

        Mask.Load(PlayerPrefs.GetString("OBTAIN_MASK", string.Empty), PlayerPrefs.GetInt("OBTAIN_MASK_USE_INDEX", -1));
        Pet.Load(PlayerPrefs.GetString("OBTAIN_PET_DATA", string.Empty), PlayerPrefs.GetInt("OBTAIN_PET_USE_INDEX", -1));

        // The refresh comes after Mask.Load so the UI shows the masks just loaded, and
        // GameManager.Instance must already be set by this point.
        GameManager.Instance.UiUpdateMask();

        // A missing box key falls back to five "-1,-1,-1" rows, the same shape as the empty slots
        // in the test save.
        ChallengeBox.LoadMember(PlayerPrefs.GetString("OBTAIN_BOX", "-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n"));
    }

    IEnumerator IeLocalLoad()
    {


        yield return null;

    }

    #region Load
    /// <summary>
    /// Returns false after reporting a network error for an empty message, or when the ban code is
    /// nonzero. In every other case it returns true, even when error_msg is non-empty and nothing
    /// was loaded.
    /// </summary>
    public bool LoadServerData(string message)
    {
        // The message must not be null, because only an empty string reaches the network-error
        // branch.
        if (!message.Equals(string.Empty))
        {
            JsonMember jsonMemberData = JsonUtility.FromJson<JsonMember>(message);

            if (jsonMemberData.error_msg == string.Empty)
            {
                Skill.LoadLevel(jsonMemberData.skill_level_array);
                Skill.LoadUsedData(jsonMemberData.skill_used_array);

                Mask.Load(jsonMemberData.obtain_mask_data, jsonMemberData.obtain_mask_used_index);
                // Pets are still read from PlayerPrefs rather than from the JSON record.
                Pet.Load(PlayerPrefs.GetString("OBTAIN_PET_DATA", string.Empty), PlayerPrefs.GetInt("OBTAIN_PET_USE_INDEX", -1));

                GameManager.Instance.UiUpdateMask();

                ChallengeBox.LoadMember(jsonMemberData.obtain_box_data);

                if (!jsonMemberData.message.Equals(string.Empty))
                {
                    GameManager.Instance.Alert(jsonMemberData.message);
                }

                // The ban check runs after all data is loaded and any message is shown, so a
                // banned account's state is already in the static holders when the Ban scene is
                // requested.
                if (jsonMemberData.ban_code != 0)
                {
                    SceneManager.LoadScene("Ban");
                    return false;
                }
            }

            return true;
        }
        else
        {
            Debug.Log("Server Load Error!");
            GameManager.Instance.NetworkError();
            return false;
        }
    }

    #endregion

    /// <summary>
    /// This parses the message the same way as LoadServerData but loads no data. It returns true
    /// only when the Ban scene was requested. An empty message, a non-empty error_msg or a zero ban
    /// code all give false, and none of them reports a network error.
    /// </summary>
    public bool CheckBanCode(string message)
    {
        if (!message.Equals(string.Empty))
        {
            JsonMember jsonMemberData = JsonUtility.FromJson<JsonMember>(message);

            if (jsonMemberData.error_msg == string.Empty)
            {
                if (jsonMemberData.ban_code != 0)
                {
                    SceneManager.LoadScene("Ban");
                    return true;
                }
            }
        }

        return false;
    }

}
