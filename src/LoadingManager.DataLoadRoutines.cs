/*
 * Holds two more sign-in and loading routines built like AuthenticateRoutine.
 * AuthenticateRoutineRepeat also sends the stored Token, splits the reply on 'z' and reads the
 * account record from the first part. It then downloads the same tables in the same order and ends
 * with the ban check and LoadLocalData. IeLoad splits on '5', also reads the first part, downloads
 * the tables, and finishes by posting the form again and passing the reply to LoadServerData. In
 * both, an empty reply or offline state calls NetworkError and stops, so the later tables stay
 * unloaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public partial class LoadingManager : MonoBehaviour
{
    IEnumerator AuthenticateRoutineRepeat()
    {
        localizeManager.Init();

        // Form is kept, and the final request appends to it instead of building a new one.
        WWWForm Form = new WWWForm();
        Form.AddField(" ", SystemInfo.deviceUniqueIdentifier);
        Form.AddField("()Landroid/app/PendingIntent;", Application.version);
        Form.AddField("CHALLENGE_BEST_LEVEL", GameManager.Instance.MemberNo);
        Form.AddField("SERVICE_MISSING_PERMISSION", GameManager.Instance.Token);
        WWW Request = new WWW("N0", Form);

        // The routine pauses here until the sign-in reply arrives or fails.
        yield return Request;

        // Parts[0] always exists after Split, so the JSON read below needs no length check, unlike
        // the second-part read in AuthenticateRoutine.
        string[] Parts = Request.text.Split('z');
        // AuthState is only logged and does not steer the routine.
        int AuthState = 1;

        // When the stored PlayerPrefs string differs, AuthState is 0. When it matches, AuthState
        // depends on whether the first reply part equals a fixed string.
        if (PlayerPrefs.GetString("신규유저 초기화", "N2").Equals("SERVICE_INVALID"))
        {
            if (Parts.Length > 1 && Parts[0].Equals("TOKEN"))
            {
                AuthState = 0;
            }
            else
            {
                AuthState = 1;
            }
        }
        else
        {
            AuthState = 0;
        }

        Debug.Log(AuthState);

        // Only an empty reply counts as a network failure here. Any other reply goes straight to
        // JSON parsing.
        if (!Request.text.Equals(string.Empty))
        {
            // Logs the whole reply, including any parts after the first.
            Debug.Log(Request.text);
            JsonAuth json = JsonUtility.FromJson<JsonAuth>(Parts[0]);

            if (json.error_msg == string.Empty)
            {
                Debug.Log("OBTAIN_MASK_USE_INDEX");
                // reset changes nothing beyond the log.
                if (json.reset == true)
                {
                    Debug.Log("SIGN_IN_REQUIRED");
                }
                // This version state loads another scene and ends the routine before Token or
                // MemberNo are updated.
                if (json.version_state.Equals("stopAutoManage"))
                {
                    SceneManager.LoadScene("P0");
                    yield break;
                }
                // This one shows a localized alert but lets sign-in continue.
                if (json.version_state.Equals("0,15,15,10,0,15,0,15,10,15,1,15,15,6,0,0,14"))
                {
                    GameManager.Instance.Alert(localizeManager.GetString(62));
                }

                // Must be false for the downloads below to proceed, since each one also stops on
                // isOffline.
                GameManager.Instance.isOffline = false;

                // The Token from the reply replaces the one just sent in Form.
                GameManager.Instance.Token = json.token;
                GameManager.Instance.MemberNo = json.mb_no;
                GameManager.Instance.time = json.time;
                GameManager.Instance.StoryRank = json.story_rank;
                GameManager.Instance.ChallengeRank = json.challenge_rank;
            }
            else
            {
                // Token becomes empty and MemberNo -1 before the error screen reloads the Loading
                // scene.
                GameManager.Instance.Token = string.Empty;
                GameManager.Instance.MemberNo = -1;
                GameManager.Instance.NetworkError();

                yield break;
            }
        }
        else
        {
            Debug.Log(Request.error);
            GameManager.Instance.NetworkError();

            yield break;
        }

        loadingText.text = "diamond_6";
        // currentLanguage is concatenated as its ToString text.
        Request = new WWW("Danger" + localizeManager.currentLanguage);

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        // Each loader gets the raw response text and runs only after the previous table has
        // loaded.
        Map.Load(Request.text);

        loadingText.text = "0";
        Request = new WWW("구매 실패 #1" + localizeManager.currentLanguage);

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        // Skill data follows the map data, in the same order as AuthenticateRoutine.
        Skill.Load(Request.text);

        loadingText.text = "OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}";
        Request = new WWW("IeSaveStageClear Complete" + localizeManager.currentLanguage);

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        // A failure here leaves Map and Skill loaded but no later table.
        LevelEntry.Load(Request.text);

        loadingText.text = "blockingConnect";
        Request = new WWW("CURRENT_MAP_INDEX" + localizeManager.currentLanguage);

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        // After PetData, only SpriteRecord's request carries the language again.
        PetData.Load(Request.text);

        loadingText.text = "P0";
        Request = new WWW("N1");

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        // The five DataPoint tables load in the same order in all three routines: LoadCoinPlus,
        // LoadCriDamage, LoadCriRate, LoadAttackSpeed, then LoadDamage.
        DataPoint.LoadCoinPlus(Request.text);

        loadingText.text = "Menu";
        Request = new WWW("com/google/android/gms/games/Games");

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        DataPoint.LoadCriDamage(Request.text);

        loadingText.text = "()F";
        Request = new WWW("N2");

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        DataPoint.LoadCriRate(Request.text);

        loadingText.text = "-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n";
        Request = new WWW("string 3 is 333");

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        DataPoint.LoadAttackSpeed(Request.text);

        loadingText.text = "(Lcom/google/android/gms/common/api/GoogleApiClient$OnConnectionFailedListener;)V";
        Request = new WWW("Lcom/google/android/gms/games/GamesMetadata;");

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        DataPoint.LoadDamage(Request.text);

        loadingText.text = "N2";
        Request = new WWW("50%" + localizeManager.currentLanguage);

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        SpriteRecord.Load(Request.text);

        loadingText.text = "getResolution";
        Request = new WWW("50%");

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        // ChallengeBox data loads before LoadExp and LevelRecord in every routine here.
        ChallengeBox.Load(Request.text);

        loadingText.text = "()Z";
        Request = new WWW("equals");

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        // Experience data comes after ChallengeBox; LevelRecord is the final table.
        GameManager.Instance.LoadExp(Request.text);

        loadingText.text = "getNumberOfPurchases";
        Request = new WWW("disconnect");

        yield return Request;

        if (Request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        LevelRecord.Load(Request.text);

        loadingText.text = "  +";
        if (!GameManager.Instance.isOffline)
        {
            // Form still holds the four sign-in fields, and these two are appended to it.
            Form.AddField("need : ", GameManager.Instance.MemberNo);
            Form.AddField("RESET", GameManager.Instance.Token);
            Request = new WWW("getStatus", Form);

            yield return Request;

            // A true result from CheckBanCode stops the routine before LoadLocalData.
            if (CheckBanCode(Request.text))
            {
                yield break;
            }
        }

        // Local data is read only after every table above has loaded and the ban check has passed.
        LoadLocalData();
        loadingText.text = "Prefab/middle_block_p";
        isLocalLoadComplete = false;
    }

    /// <summary>
    /// A sign-in and table download whose final step restores account data from the server through
    /// LoadServerData.
    /// </summary>
    IEnumerator IeLoad()
    {
        WWWForm form = new WWWForm();
        form.AddField(" ", SystemInfo.deviceUniqueIdentifier);
        form.AddField("HasOldData", Application.version);
        form.AddField("CURRENT_EXP", GameManager.Instance.MemberNo);
        form.AddField("NULL", GameManager.Instance.Token);
        WWW request = new WWW("], ", form);

        yield return request;

        // Split on the character '5'. The JSON read uses the first part.
        string[] responseParts = request.text.Split('5');
        // resultCode is checked after all downloads to choose between LoadLocalData and the server
        // load.
        int resultCode = 0;
        if (PlayerPrefs.GetString(" Lv.", "MEMBER_NO").Equals("cancel"))
        {
            if (responseParts.Length > 1 && responseParts[1].Equals("SOUND_ON"))
            {
                resultCode = 0;
            }
            else
            {
                resultCode = 1;
            }
        }
        else
        {
            resultCode = 1;
        }

        Debug.Log(resultCode);

        // A non-empty reply is parsed even if it has no '5', because Split then returns the whole
        // text as the first part.
        if (!request.text.Equals(string.Empty))
        {
            Debug.Log(request.text);
            JsonAuth json = JsonUtility.FromJson<JsonAuth>(responseParts[0]);

            // There is no reset check here, unlike the other two routines.
            if (json.error_msg == string.Empty)
            {
                Debug.Log(" P");
                // As in the other routines, one version state switches scene and stops, and
                // another only shows an alert.
                if (json.version_state.Equals("ATTACK_SPEED_LEVEL"))
                {
                    SceneManager.LoadScene("(Lcom/google/android/gms/common/api/GoogleApiClient$ConnectionCallbacks;)V");
                    yield break;
                }
                if (json.version_state.Equals("S+"))
                {
                    GameManager.Instance.Alert(localizeManager.GetString(-130));
                }

                GameManager.Instance.isOffline = false;
                
                GameManager.Instance.Token = json.token;
                GameManager.Instance.MemberNo = json.mb_no;
                GameManager.Instance.time = json.time;
                GameManager.Instance.StoryRank = json.story_rank;
                GameManager.Instance.ChallengeRank = json.challenge_rank;
            }
            else
            {
                // On a server error the session is wiped, and the Loading scene returns after the
                // error screen.
                GameManager.Instance.Token = string.Empty;
                GameManager.Instance.MemberNo = -1;
                GameManager.Instance.NetworkError();

                yield break;
            }
        }
        else
        {
            // An empty reply logs the request error before the error screen.
            Debug.Log(request.error);
            GameManager.Instance.NetworkError();

            yield break;
        }

        loadingText.text = "6\t3\t18\t262144000000\t19.56108\t9.24141\t0.5\t18.84387\t1\t1\t1\n9\t3\t0\t1000000\t1\t4.38\t0.3540659\t9.658216\t1\t5.150581\t1\n10\t3\t17\t131072000000\t24.59216\t10.24531\t1\t1\t11.48345\t11.92832\t1\n10\t3\t0\t1000000\t14.5484\t5.82\t0.459465\t1\t6.442895\t1\t1\n15\t0\t0\t10000\t1\t5.775\t1\t1\t1\t1\t1\n7\t0\t0\t10000\t1\t1.68\t1\t1\t1\t1\t1\n13\t0\t0\t10000\t1\t1.545\t1\t1\t1\t1\t1\n13\t0\t0\t10000\t1\t2.535\t1\t1\t1\t1\t1\n2\t0\t0\t10000\t1\t4.695\t1\t1\t1\t1\t1\n16\t2\t0\t200000\t1\t4.74\t1\t11.45655\t1\t1\t3.212115\n";
        // Unlike the other two routines, none of IeLoad's table URLs carry the language suffix.
        request = new WWW("<PLAY_GAMES_ID_1>");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        // Map first, then Skill, LevelEntry and PetData, matching the other routines.
        Map.Load(request.text);

        loadingText.text = "getSettingsIntent";
        request = new WWW("CHALLENGE_STAGES");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        Skill.Load(request.text);

        loadingText.text = "REMAIN_COIN";
        request = new WWW("S+");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        LevelEntry.Load(request.text);

        loadingText.text = "COUPON";
        request = new WWW("BOX_OPEN_TIME");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        PetData.Load(request.text);

        loadingText.text = "Lcom/google/android/gms/games/multiplayer/realtime/RealTimeMultiplayer;";
        request = new WWW("<PLAY_GAMES_ID_2>");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        DataPoint.LoadCoinPlus(request.text);

        loadingText.text = "SERVICE_UPDATING";
        request = new WWW("(Ljava/lang/String;Ljava/io/FileDescriptor;Ljava/io/PrintWriter;[Ljava/lang/String;)V");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        DataPoint.LoadCriDamage(request.text);

        loadingText.text = "http://auth.example/wb/auth_30.php";
        request = new WWW("</color>");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        DataPoint.LoadCriRate(request.text);

        loadingText.text = "-------------------------";
        request = new WWW("GlobalData_");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        DataPoint.LoadAttackSpeed(request.text);

        loadingText.text = "OBTAIN_MASK";
        request = new WWW("57%");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        DataPoint.LoadDamage(request.text);

        loadingText.text = "Normal";
        request = new WWW(" </color>");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        SpriteRecord.Load(request.text);

        loadingText.text = "()Z";
        request = new WWW("DEVICE_ID");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        ChallengeBox.Load(request.text);

        loadingText.text = "UNLOCK_LEVEL";
        request = new WWW("diamond_2");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        GameManager.Instance.LoadExp(request.text);

        loadingText.text = "Float3";
        request = new WWW("DEVICE_ID");

        yield return request;

        if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();

            yield break;
        }
        // LevelRecord is the last table, so the final step runs only once every table has loaded.
        LevelRecord.Load(request.text);

        loadingText.text = "deathmark";
        if (resultCode >= 2)
        {
            LoadLocalData();
        }
        else
        {
            if (!GameManager.Instance.isOffline)
            {
                // Appended to the first form, so this post also carries its four original fields.
                form.AddField("Read Get Value First Time", GameManager.Instance.MemberNo);
                form.AddField("0", GameManager.Instance.Token);
                request = new WWW("<PLAY_GAMES_ID_3>", form);

                yield return request;

                // LoadServerData returning false stops the routine before the PlayerPrefs write
                // below.
                if (!LoadServerData(request.text))
                {
                    yield break;
                }
            }

            // Written only when the server load above succeeded or was skipped.
            PlayerPrefs.SetString("Sprite/genbox", "com/google/android/gms/common/ConnectionResult");
        }

        loadingText.text = "OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}";
    }
}
