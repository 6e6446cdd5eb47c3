/*
 * Runs the loading scene's startup as a coroutine. It authenticates with the server, then
 * downloads a fixed series of data tables one after another, passing each response text to its
 * loader and advancing the percentage label. Last, it loads player data from the server or from
 * local storage. An empty response or a set isOffline flag calls GameManager.Instance.NetworkError
 * and ends the coroutine, so later tables are never requested. The saved "HasOldData" preference
 * is read before the downloads and written after them, and it decides which player-data path is
 * taken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class LoadingManager : MonoBehaviour
{
    IEnumerator Start()
    {
        // Init runs on the object the field holds at this point. The field is then replaced with
        // the static instance, which the later GetString and currentLanguage calls use.
        localizeManager.Init();
        localizeManager = LocalizeManager.instance;
        
        // This form is reused for the member request further down, where MEMBER_NO and TOKEN are
        // added again.
        WWWForm form = new WWWForm();
        form.AddField("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
        form.AddField("VERSION", Application.version);
        form.AddField("MEMBER_NO", GameManager.Instance.MemberNo);
        form.AddField("TOKEN", GameManager.Instance.Token);

        WWW www = new WWW("https://game-api.example/wb/auth_30.php", form);
        yield return www;

        // Part 0 is parsed as the auth JSON below. Part 1, when present, is compared with "old".
        string[] result_split = www.text.Split('/');
        int reset_mod = 0;
        // A reset mode is chosen only while no "HasOldData" key is saved. It is ADD_POINT when
        // part 1 is "old", and NORMAL_RESET otherwise, including a response with no slash. Once
        // the key exists, the mode is NONE.
        if (PlayerPrefs.GetString("HasOldData", "NONE").Equals("NONE"))
        {
            if (result_split.Length > 1)
            {
                if (result_split[1].Equals("old"))
                {
                    reset_mod = (int)RESET_TYPE.ADD_POINT;
                }
                else
                {
                    reset_mod = (int)RESET_TYPE.NORMAL_RESET;
                }
            }
            else
            {
                reset_mod = (int)RESET_TYPE.NORMAL_RESET;
            }
        }
        else
        {
            reset_mod = (int)RESET_TYPE.NONE;
        }
        Debug.Log(reset_mod);
        // An empty body counts as a failed request: the WWW error is logged and loading stops.
        if (!www.text.Equals(string.Empty))
        {
            JsonAuth jsonAuth = JsonUtility.FromJson<JsonAuth>(result_split[0]);
            // Only an empty error_msg counts as success. Any other text clears the token, sets the
            // member number to -1 and stops loading.
            if(jsonAuth.error_msg == string.Empty)
            {
                Debug.Log("Auth OK");
                if (jsonAuth.reset)
                {
                    Debug.Log("RESET");
                }
                // force_update switches scenes and ends the coroutine. need_update only shows an
                // alert, and loading carries on.
                if(jsonAuth.version_state.Equals("force_update"))
                {
                    SceneManager.LoadScene("ForceUpdate");
                    yield break;
                }
                else if(jsonAuth.version_state.Equals("need_update"))
                {
                    GameManager.Instance.Alert(localizeManager.GetString((int)LocalizeText.ALERT_VERSION_UPDATE));
                }
                GameManager.Instance.isOffline = false;
                GameManager.Instance.Token = jsonAuth.token;
                GameManager.Instance.MemberNo = jsonAuth.mb_no;
                GameManager.Instance.time = jsonAuth.time;
                GameManager.Instance.StoryRank = jsonAuth.story_rank;
                GameManager.Instance.ChallengeRank = jsonAuth.challenge_rank;
            }
            else
            {
                GameManager.Instance.Token = string.Empty;
                GameManager.Instance.MemberNo = -1;
                GameManager.Instance.NetworkError();
                yield break;
            }

        }
        else
        {
            Debug.Log(www.error);
            GameManager.Instance.NetworkError();
            yield break;
        }
        
        // Each table step below follows the same pattern: set the label, request the file (some
        // names end in the current language), wait, stop on an empty body or isOffline, then call
        // the loader. A stop part way leaves only the earlier loaders run.
        loadingText.text = "12%";
        www = new WWW("https://game-api.example/wb/data/DataMap_" + localizeManager.currentLanguage.ToString());
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        Map.Load(www.text);

        loadingText.text = "20%";
        www = new WWW("https://game-api.example/wb/data/DataSkill_" + localizeManager.currentLanguage.ToString());
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        Skill.Load(www.text);

        loadingText.text = "24%";
        www = new WWW("https://game-api.example/wb/data/DataMask_" + localizeManager.currentLanguage.ToString());
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        LevelEntry.Load(www.text);

        loadingText.text = "27%";
        www = new WWW("https://game-api.example/wb/data/DataPet_" + localizeManager.currentLanguage.ToString());
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        PetData.Load(www.text);

        loadingText.text = "33%";
        // The point tables have no language suffix, so every language loads the same files.
        www = new WWW("https://game-api.example/wb/data/DataPoint.CoinPlus");
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        DataPoint.LoadCoinPlus(www.text);

        loadingText.text = "35%";
        www = new WWW("https://game-api.example/wb/data/DataPoint.CriDamage");
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        DataPoint.LoadCriDamage(www.text);

        loadingText.text = "42%";
        www = new WWW("https://game-api.example/wb/data/DataPoint.CriRate");
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        DataPoint.LoadCriRate(www.text);

        loadingText.text = "45%";
        www = new WWW("https://game-api.example/wb/data/DataPoint.AttackSpeed");
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        DataPoint.LoadAttackSpeed(www.text);

        loadingText.text = "50%";
        www = new WWW("https://game-api.example/wb/data/DataPoint.Damage");
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        DataPoint.LoadDamage(www.text);

        loadingText.text = "57%";
        www = new WWW("https://game-api.example/wb/data/DataBox_" + localizeManager.currentLanguage.ToString());
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        SpriteRecord.Load(www.text);

        loadingText.text = "58%";
        www = new WWW("https://game-api.example/wb/data/DataObtainBox");
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        ChallengeBox.Load(www.text);

        loadingText.text = "59%";
        www = new WWW("https://game-api.example/wb/data/GameManager.Exp");
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        GameManager.Instance.LoadExp(www.text);

        loadingText.text = "61%";
        www = new WWW("https://game-api.example/wb/data/DataChallenge");
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        LevelRecord.Load(www.text);

        loadingText.text = "66%";
        // When offline, the member request is skipped, and local data is loaded below unless the
        // mode is ADD_POINT.
        if (!GameManager.Instance.isOffline)
        {
            // AddField appends, so the form now holds MEMBER_NO and TOKEN twice: the values sent
            // for auth and the values the server returned.
            form.AddField("MEMBER_NO", GameManager.Instance.MemberNo);
            form.AddField("TOKEN", GameManager.Instance.Token);

            www = new WWW("https://game-api.example/wb/member.php", form);
            yield return www;

            // In ADD_POINT mode the member response becomes the player data and is saved locally;
            // a false result from LoadServerData stops loading. In other modes the response goes
            // only to CheckBanCode, and a true result from it stops loading.
            if (reset_mod == (int)RESET_TYPE.ADD_POINT)
            {
                if (!LoadServerData(www.text))
                {
                    yield break;
                }
                GameManager.Instance.SaveLocalData_ALL();
            }
            else if (CheckBanCode(www.text))
            {
                yield break;
            }
        }

        // Local data is loaded in every mode but ADD_POINT, including when the member request was
        // skipped.
        if (reset_mod != (int)RESET_TYPE.ADD_POINT)
        {
            LoadLocalData();
        }
        // This is written only after a full run, so a run that stopped earlier makes the first-run
        // reset choice again next time.
        PlayerPrefs.SetString("HasOldData", "OK");
        loadingText.text = "71%";
        // Set last, so it becomes true only after every step above has finished.
        isLocalLoadComplete = true;
    }
}
