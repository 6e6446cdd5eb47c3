/*
 * Authenticates the device with the server, downloads each game data table in a fixed order, then
 * loads the player's save from local storage or from the server. Each download waits for its
 * request. On an empty reply or when isOffline is set, it calls NetworkError and stops the
 * coroutine. Otherwise it hands the text to one static loader and moves the progress label
 * forward. The auth reply is split on '/'. Its first part is parsed as JsonAuth, and its second
 * part, together with the HasOldData PlayerPrefs key, sets resultCode, which chooses the save
 * source at the end. GameManager.Instance carries the token, member number and offline flag
 * between the steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public partial class LoadingManager : MonoBehaviour
{
    /// <summary>
    /// Must run as a coroutine. On success the label ends at 71%. On any failure the coroutine
    /// stops after NetworkError or a scene change, and the later tables are never requested.
    /// </summary>
    IEnumerator LoadData()
    {
        WWWForm form = new WWWForm();

        // This form is reused further down for the member request, so it keeps these four fields.
        form.AddField("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
        form.AddField("VERSION", Application.version);
        form.AddField("MEMBER_NO", GameManager.Instance.MemberNo);
        form.AddField("TOKEN", GameManager.Instance.Token);

        var url = "https://game-server.example/wb/auth_30.php";
        var request = new WWW(url, form);
        yield return request;

        // Split on an empty reply still yields one empty element, so responseParts[0] always
        // exists. The optional second part is a flag compared against "old".
        var responseParts = request.text.Split('/');
        var resultCode = 0;
        // resultCode is 2 whenever HasOldData holds anything but "NONE". Otherwise it is 0 when
        // the server flags "old" and 1 when it does not. Example: a first launch whose reply ends
        // in "/old" gives 0, and any launch after HasOldData was set to "OK" gives 2.
        if (PlayerPrefs.GetString("HasOldData", "NONE").Equals("NONE"))
        {
            if (responseParts.Length > 1 && responseParts[1].Equals("old"))
                resultCode = 0; //기존 데이터
            else
                resultCode = 1;//인터넷에서 받아온 데이터
        }
        else
        {
            resultCode = 2;//로컬 데이터
        }

        Debug.Log(resultCode);

        // An empty reply skips parsing and logs request.error instead.
        if (!request.text.Equals(string.Empty))
        {
            var json = JsonUtility.FromJson<JsonAuth>(responseParts[0]);
            if (json.error_msg == string.Empty)
            {
                Debug.Log("Auth OK");

                // force_update stops loading and switches scene, while need_update only shows an
                // alert and carries on.
                if (json.version_state.Equals("force_update"))
                {
                    SceneManager.LoadScene("ForceUpdate");
                    yield break;
                }
                else if (json.version_state.Equals("need_update"))
                {
                    GameManager.Instance.Alert(localizeManager.GetString((int)LocalizeText.ALERT_VERSION_UPDATE));
                }
                // Every later download fails while isOffline is true, so it is cleared before the
                // tables are fetched.
                GameManager.Instance.isOffline = false;
                GameManager.Instance.Token = json.token;
                GameManager.Instance.MemberNo = json.mb_no;
                GameManager.Instance.time = json.time;

                GameManager.Instance.StoryRank = json.story_rank;
                GameManager.Instance.ChallengeRank = json.challenge_rank;
            }
            else
            {
                // A reply with an error message clears the stored token and resets MemberNo to -1
                // before the network error is reported.
                GameManager.Instance.Token = string.Empty;
                GameManager.Instance.MemberNo = -1;
                GameManager.Instance.NetworkError();
                yield break;
            }
        }
        else
        {
            Debug.Log(request.error);
            GameManager.Instance.NetworkError();
            yield break;
        }

        // Each table is fetched with a plain GET. A failed step returns before its loader runs, so
        // a loader never receives empty text.
        loadingText.text = "12%";
        url = "https://game-server.example/wb/data/DataMap_";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        Map.Load(request.text);
        loadingText.text = "20%";

        //Skill
        url = "https://game-server.example/wb/data/DataSkill_";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        Skill.Load(request.text);
        loadingText.text = "24%";

        //Mask
        url = "https://game-server.example/wb/data/DataMask_";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        // The Mask table goes to LevelEntry and the Box table to SpriteRecord, so the pairing of
        // URL and loader decides which table each class receives.
        LevelEntry.Load(request.text);
        loadingText.text = "27%";

        //Pet
        url = "https://game-server.example/wb/data/DataPet_";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        PetData.Load(request.text);
        loadingText.text = "33%";

        //DataPoint
        url = "https://game-server.example/wb/data/DataPoint.CoinPlus";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        DataPoint.LoadCoinPlus(request.text);
        loadingText.text = "35%";

        url = "https://game-server.example/wb/data/DataPoint.CriDamage";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        DataPoint.LoadCriDamage(request.text);
        loadingText.text = "42%";

        url = "https://game-server.example/wb/data/DataPoint.CriRate";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        DataPoint.LoadCriRate(request.text);
        loadingText.text = "45%";

        url = "https://game-server.example/wb/data/DataPoint.AttackSpeed";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        DataPoint.LoadAttackSpeed(request.text);
        loadingText.text = "50%";

        url = "https://game-server.example/wb/data/DataPoint.Damage";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        DataPoint.LoadDamage(request.text);
        loadingText.text = "57%";

        url = "https://game-server.example/wb/data/DataBox_";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        SpriteRecord.Load(request.text);
        loadingText.text = "58%";

        url = "https://game-server.example/wb/data/DataObtainBox";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        ChallengeBox.Load(request.text);
        loadingText.text = "59%";

        url = "https://game-server.example/wb/data/GameManager.Exp";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        GameManager.Instance.LoadExp(request.text);
        loadingText.text = "61%";

        url = "https://game-server.example/wb/data/DataChallenge";
        request = new WWW(url);
        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            yield break;
        }

        LevelRecord.Load(request.text);
        loadingText.text = "66%";

        // Only resultCode 2 takes the local path; both 0 and 1 request the member record from the
        // server.
        if (resultCode >= 2)
        {
            LoadLocalData();
        }
        else
        {
            // When isOffline is true the member request is skipped, but HasOldData is still set
            // below.
            if (!GameManager.Instance.isOffline)
            {
                // The form already holds these keys from the auth step, so these calls add second
                // MEMBER_NO and TOKEN entries carrying the values that auth just returned.
                form.AddField("MEMBER_NO", GameManager.Instance.MemberNo);
                form.AddField("TOKEN", GameManager.Instance.Token);

                url = "https://game-server.example/wb/member.php";
                request = new WWW(url, form);
                yield return request;

                // If LoadServerData(string) returns false, the coroutine ends without setting
                // HasOldData, so the next run takes the server path again.
                if (!LoadServerData(request.text))
                {
                    yield break;
                }
            }
            // Once this is set, later runs compute resultCode 2 and use LoadLocalData.
            PlayerPrefs.SetString("HasOldData", "OK");
        }

        loadingText.text = "71%";
    }
}
