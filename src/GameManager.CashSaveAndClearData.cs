/*
 * Two coroutines post the player's token, member number and device id as a form to the game
 * server. The first also sends the remaining cash and the amount just bought, and it only logs the
 * reply. The second asks the server to clear the player's data: it quits the application when the
 * reply is "ok" and calls NetworkError on any other reply.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using Object = System.Object;

public partial class GameManager : MonoBehaviour
{
    IEnumerator IeSaveBuyCash(int BuyCashAmount)
    {
        WWWForm form = new WWWForm();
        form.AddField("TOKEN", Token);
        form.AddField("MEMBER_NO", MemberNo);
        form.AddField("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
        form.AddField("REMAIN_CASH", RemainCash);
        form.AddField("BUY_CASH", BuyCashAmount);
        WWW www = new WWW("https://gameserver.example/wb/buy.cash.php", form);
        yield return www;
        Debug.Log(www.text);
        if (www.text.Equals("ok")) Debug.Log("IeSaveBuyCash Complete");
    }

    IEnumerator IeClearData()
    {
        WWWForm form = new WWWForm();
        form.AddField("TOKEN", Token);
        form.AddField("MEMBER_NO", MemberNo);
        form.AddField("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
        WWW www = new WWW("https://gameserver.example/wb/clear.data.php", form);
        yield return www;
        Debug.Log(www.text);
        if (www.text.Equals("ok")) Application.Quit();
        else NetworkError();
    }
}
