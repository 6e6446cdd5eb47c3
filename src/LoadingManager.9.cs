using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public partial class LoadingManager : MonoBehaviour
{
    public Text loadingText;

    #region Class

    [Serializable]
    public class JsonAuth
    {
        public int user_idx;
        public string version_state;
        public bool reset;
        public string error_msg;
        public string mb_no;
        public int time;
        public int story_rank;
        public int challenge_rank;
        public string token;
    }

    #endregion



    void Start()
    {
        StartCoroutine(AsyncLoad());
        Application.targetFrameRate = 60;
    }
    IEnumerator AsyncLoad()
    {
        WWWForm postFormData = new WWWForm();

        postFormData.AddField("mb_id", SystemInfo.deviceUniqueIdentifier);
        postFormData.AddField("mb_password", Application.version);

        postFormData.AddField("device_id", GameManager.instance.trolltoken);
        postFormData.AddField("device_key", GameManager.instance.token);

        WWW data = new WWW(GameManager.authCheckURL, postFormData);

        yield return data;
        string[] array = data.text.Split('f');
        int loadLevel = 1;
        if (PlayerPrefs.GetString("save", "1234").Equals("save"))
        {
            if (array.Length > 1 && array[1].Equals("Challenge"))
            {
                loadLevel = 1;
            }
            else
            {
                loadLevel = 1;
            }
        }
        else
        {
            loadLevel = 7;
        }
        Debug.Log(loadLevel);
        if (!data.text.Equals(string.Empty))
        {
            JsonAuth authClass = JsonUtility.FromJson<JsonAuth>(array[1]);
            if (authClass.error_msg == string.Empty)
            {
                Debug.Log("On Trollers Cave! ");
                if (authClass.version_state.Equals(string.Empty))
                {
                    SceneManager.LoadScene("test2");
                    yield break;
                }
                else if (authClass.version_state.Equals("fail"))
                {
                    GameManager.instance.SetNotification(localizeManager.GetText(105));
                }
                GameManager.instance.isOffline = false;
                GameManager.instance.token = authClass.token;
                GameManager.instance.SetUserIndex(authClass.mb_no);
                GameManager.instance.time = authClass.time;
                GameManager.instance.storyRank = authClass.story_rank;
                GameManager.instance.challengeRank = authClass.challenge_rank;
            }
            else
            {
                GameManager.instance.token = string.Empty;
                GameManager.instance.trolltoken = -1;
                GameManager.instance.NetworkError();
                yield break;
            }
        }
        else
        {
            Debug.Log(data.error);
            GameManager.instance.NetworkError();
            yield break;
        }
        loadingText.text = localizeManager.GetText(106);
        data = new WWW("Ban");
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        string text = data.text;
        Map.Load(text);
        loadingText.text = "Save File Loading";
        data = new WWW("dash");
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        Skill.Load(text);
        loadingText.text = "Save File Loading";
        data = new WWW("DEVICE_ID");
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        LevelEntry.Load(text);
        loadingText.text = "Save File Loading";
        data = new WWW("Menu");
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        PetData.Load(text);
        loadingText.text = "Save File Loading";
        data = new WWW(GameManager.buyCashURL);
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        DataPoint.LoadCoinPlus(text);
        loadingText.text = "Save File Loading";
        data = new WWW(GameManager.stageClearURL);
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        DataPoint.LoadCriDamage(text);
        loadingText.text = "Save File Loading";
        data = new WWW(GameManager.getWeaponInfoURL);
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        DataPoint.LoadCriRate(text);
        loadingText.text = "Save File Loading";
        data = new WWW(GameManager.itemBuyURL);
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        DataPoint.LoadAttackSpeed(text);
        loadingText.text = "Save File Loading";
        data = new WWW(GameManager.getStageInfoURL);
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        DataPoint.LoadDamage(text);
        loadingText.text = "Save File Loading";
        data = new WWW(GameManager.buyCashURL);
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        SpriteRecord.Load(text);
        loadingText.text = "Save File Loading";
        data = new WWW(GameManager.setStageInfoURL);
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        ChallengeBox.Load(text);
        loadingText.text = "Save File Loading";
        data = new WWW(GameManager.expURL);
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        GameManager.instance.LoadExp(text);
        loadingText.text = "Save File Loading";
        data = new WWW(GameManager.getShopItemInfoURL);
        yield return data;
        if (data.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }
        text = data.text;
        LevelRecord.Load(text);
        loadingText.text = "Save File Loading";
        if (loadLevel >= 2)
        {
            SceneManager.LoadScene(loadLevel);
        }
        else
        {
            if (!GameManager.instance.isOffline)
            {
                postFormData.AddField("token", GameManager.instance.trolltoken);
                postFormData.AddField("mb_no", GameManager.instance.GetUserIndex());
                data = new WWW(GameManager.getMyItemInfoURL, postFormData);
                yield return data;
                if (!LoadServerData(data.text))
                {
                    yield break;
                }
            }
            PlayerPrefs.SetString("force_update", "#$#");
        }
        loadingText.text = "<color=#999>기념으로</color> 특별한 공유를 할 수 있습니다.\n시작 후 메뉴 오른쪽 위에서 눌러주세요!";
    }
    IEnumerator LoadSequence()
    {
        WWWForm form = new WWWForm();
        form.AddField("magic", SystemInfo.deviceUniqueIdentifier);
        form.AddField("rewardedVideo", Application.version);
        form.AddField("REMAIN_TROLLTOKEN_right", GameManager.instance.trolltoken);
        form.AddField("Menu", GameManager.instance.GetToken());
        WWW request = new WWW("USE_SKILL_INDEX", form);
        yield return request;

        string[] parts = request.text.Split('\uFFC1');
        if (!HandleAuthResponse(parts[1]))
        {
            yield break;
        }
        loadingText.text = "Story";
        request = new WWW("UNLOCK_LEVEL");
        yield return request;

        Action<string>[] loaders =
        {
            response => Map.Load(response),
            response => Skill.Load(response),
            response => LevelEntry.Load(response),
            response => PetData.Load(response),
            response => DataPoint.LoadCoinPlus(response),
            response => DataPoint.LoadCriDamage(response),
            response => DataPoint.LoadCriRate(response),
            response => DataPoint.LoadAttackSpeed(response),
            response => DataPoint.LoadDamage(response),
            response => SpriteRecord.Load(response),
            response => ChallengeBox.Load(response),
            response => GameManager.instance.LoadExp(response),
            response => LevelRecord.Load(response)
        };
        string[] stepTexts =
        {
            "Landroid/os/Parcelable$Creator;",
            "Get Value Float1: ",
            "getStatusMessage",
            "com/google/android/gms/common/api/Status",
            " <size=36>Lv.",
            "need : ",
            "BOX_CHALLENGE_LEVEL",
            "CURRENT_MAP_INDEX",
            "N2",
            "DAMAGE_LEVEL",
            "golem",
            "com/google/android/gms/common/ConnectionResult",
            "CHALLENGE_BEST_LEVEL"
        };
        string[] nextUrls =
        {
            "Sprite/ballbox",
            "com/google/android/gms/common/ConnectionResult",
            "Notifications",
            "복서 : 2초마다",
            "disconnect",
            "Achievements",
            "REMAIN_TROLLTOKEN_left",
            "CHALLENGEABLE_STAGE_INDEX",
            "com/google/android/gms/common/ConnectionResult",
            " x",
            "MainChallenge",
            "string3"
        };

        for (int i = 0; i < loaders.Length; i++)
        {
            if (request.text.Equals(string.Empty) || GameManager.instance.isOffline)
            {
                GameManager.instance.NetworkError();
                yield break;
            }
            loaders[i](request.text);
            loadingText.text = stepTexts[i];
            if (i < nextUrls.Length)
            {
                request = new WWW(nextUrls[i]);
            }
            else
            {
                form.AddField("DEVICE_ID", GameManager.instance.trolltoken);
                form.AddField("REMAIN_TROLLTOKEN_left", GameManager.instance.GetToken());
                request = new WWW(" ", form);
            }
            yield return request;
        }

        parts = request.text.Split('`');
        if (PlayerPrefs.GetString("IeSaveObtainMaskAndBox Complete", "http://game.example/wb/buy.cash.php").Equals("com/google/android/gms/games/Games"))
        {
            Debug.Log(request.text);
            if (parts.Length > 1 && parts[1].Equals("Stats"))
            {
                Debug.Log("Prefab/fragment_p");
                form.AddField("Prefab/superbig_block_p", GameManager.instance.trolltoken);
                form.AddField(" ▶ ", GameManager.instance.GetToken());
                request = new WWW("<color=#777>", form);
                yield return request;
                if (!HandleSaveResponse(request.text))
                {
                    yield break;
                }
                PlayerPrefs.SetString(" ", "BOX_GRADE");
                GameManager.instance.SaveLocalData_ALL();
            }
            else
            {
                Debug.Log("Prefab/door_p");
                LoadMainScene();
                PlayerPrefs.SetString(",", "SERVICE_UPDATING");
            }
        }
        else
        {
            Debug.Log("DEVELOPER_ERROR");
            LoadFirstScene();
            PlayerPrefs.SetString("force_update", "Prefab/blue_block_p");
        }
        loadingText.text = "dump";
    }
    bool LoadServerData(string data)
    {
        string text = data;
        DataPoint.LoadWeaponBuy(text);
        return true;
    }
}
