/*
 * Holds the loading scene's check of an auth response, the call that starts the IeLocalLoad
 * coroutine, and the Awake step that shows the device id and app version. VersionCheck applies the
 * same success, update and failure rules as the auth step in Start, but to a response string
 * passed in, and reports through its return value whether loading may go on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Purchasing;

public partial class LoadingManager : MonoBehaviour
{
    public bool VersionCheck(string responseText)
    {
        JsonAuth data = JsonUtility.FromJson<JsonAuth>(responseText);
        // Returns true only on success without a forced update. An error message and force_update
        // both return false, the latter after switching scenes.
        if (data.error_msg == "")
        {
            Debug.Log("Auth OK");
            if (data.version_state.Equals("force_update"))
            {
                // 강제 업데이트
                SceneManager.LoadScene("ForceUpdate");
                return false;
            }
            else if (data.version_state.Equals("need_update"))
            {
                // 업데이트 필요
                GameManager.Instance.Alert(localizeManager.GetString((int)LocalizeText.ALERT_VERSION_UPDATE));
            }

            GameManager.Instance.isOffline = false;
            GameManager.Instance.Token = data.token;
            GameManager.Instance.MemberNo = data.mb_no;
            GameManager.Instance.time = data.time;
            GameManager.Instance.StoryRank = data.story_rank;
            GameManager.Instance.ChallengeRank = data.challenge_rank;

            return true;
        }
        else
        {
            GameManager.Instance.Token = "";
            GameManager.Instance.MemberNo = -1;
            GameManager.Instance.NetworkError();
        }

        return false;
    }

    public void StartLoading()
    {
        StartCoroutine(IeLocalLoad());
    }

    private void Awake()
    {
        deviceIdText.text = "Device Id : " + SystemInfo.deviceUniqueIdentifier + ", ver" + Application.version;
    }
}
