using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class LoadingManager : MonoBehaviour
{
    private IEnumerator LoadBlackMarketListFromServer()
    {
        WWWForm form = new WWWForm();
        form.AddField("info",SystemInfo.deviceUniqueIdentifier + " "+ Application.version);
        form.AddField("MEMBER_NO", GameManager.instance.objectInfo);
        form.AddField("REMAIN_COIN", GameManager.instance.GetEscapedCoinString());
        WWW www = new WWW(DataPlus.domain + "disconnect", form);
        yield return www;

        string[] temp = www.text.Split(DataPlus.splitString);
        int gotoHomeCount = 0;
        if (PlayerPrefs.GetString(temp[0],DataPlus.key["User"]).Equals(DataPlus.key["Item"]))
        {
            if (temp.Length > 1 && temp[1].Equals(DataPlus.key["DataBase"]))
            {
                gotoHomeCount = 1;
            }
            else
            {
                gotoHomeCount = 1;
            }
        }
        else
        {
            gotoHomeCount = 4;
        }
        Debug.Log(gotoHomeCount);
        if (!www.text.Equals(string.Empty))
        {
            JsonAuth json = JsonUtility.FromJson<JsonAuth>(temp[2]);
            if (json.error_msg == string.Empty)
            {
                Debug.Log("TOKEN");
                if (json.reset)
                {
                    GameManager.instance.LoadDefaultData();
                }

                if (json.version_state.Equals(DataPlus.key["ForceUpdate"]))
                {
                    SceneManager.LoadScene(DataPlus.key["Achievement"]);
                    yield break;
                }

                if (json.version_state.Equals(DataPlus.key["BoxOpenTime"]))
                {
                    GameManager.instance.Alert(localizeManager.GetText(51));
                }

                GameManager.instance.isOffline = false;
                GameManager.instance.token = json.token;
                GameManager.instance.objectInfo = json.mb_no;
                GameManager.instance.time = json.time;

                GameManager.instance.LoadStory((int)json.story_rank);
                GameManager.instance.LoadChallenge((int)json.challenge_rank);
            }
            else
            {
                GameManager.instance.token = string.Empty;
                GameManager.instance.ShowInternetPopUp(-1);
                GameManager.instance.NetworkError();
                yield break;

            }
        }
        else
        {
            Debug.Log(www.error);
            GameManager.instance.NetworkError();
            yield break;
        }

        loadingText.text = DataPlus.url["MedalData"];

        www = new WWW(DataPlus.domain + DataPlus.url["MedalData"]);

        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string front = www.text;
        GlobalData.DataMedal.LoadBundleBoxData(front);

        loadingText.text = DataPlus.key["Medal"];

        WWW www3 = new WWW(DataPlus.domain + AppVersion.url["Daily"]);

        yield return www3;

        if (www3.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string daily = www3.text;

        GlobalData.DataDaily.LoadData(daily);


        www3 = new WWW(DataPlus.domain + DataPlus.url["StarData"]);

        yield return www3;

        if (www3.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string star = www3.text;

        GlobalData.DataStar.LoadData(star);

        loadingText.text = DataPlus.key["RealTimeMultiplayer"];

        www = new WWW(DataPlus.domain+DataPlus.key["EXP"]);

        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string playerLevelData = www.text;
        GameManager.instance.LoadExp(playerLevelData);

        loadingText.text = DataPlus.url["BoxData"];

        www = new WWW(String.Concat(DataPlus.url["string1"], DataPlus.key["GetValueInt1"], DataPlus.key["GetValueBoolean"], DataPlus.key["GetValueSByte"], DataPlus.url["PropertyAttributes$1"], DataPlus.key["Object"]));

        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string boxData = www.text;
        GlobalData.DataBox.LoadData(boxData);

        loadingText.text = DataPlus.key["LoadPlayerStats"]; 

        www = new WWW(DataPlus.domain + AppVersion.url["AttackSpeed"]);

        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string attackSpeed = www.text;
        DataPoint.LoadAttackSpeed(attackSpeed);

        loadingText.text = DataPlus.url["DataDamage"];

        www = new WWW(DataPlus.domain + AppVersion.url["Damage"]);

        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string damage = www.text;
        DataPoint.LoadDamage(damage);

        loadingText.text = " </color>";

        www = new WWW(DataPlus.domain + AppVersion.url["Crit"]);

        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string critRate = www.text;
        DataPoint.LoadCriRate(critRate);

        loadingText.text = " : x";

        www = new WWW(DataPlus.domain + AppVersion.url["CriticalDamage"]);

        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string criticalDamage = www.text;
        DataPoint.LoadCriDamage(criticalDamage);

        loadingText.text = " x";

        www = new WWW(DataPlus.domain + AppVersion.url["Coin"]);

        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string coin = www.text;
        DataPoint.LoadCoinPlus(coin);

        loadingText.text = " ▶ ";
        www = new WWW(DataPlus.domain + DataPlus.key["Pet"]);
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string pet = www.text;
        DataPoint.LoadPet(pet);
        
        loadingText.text = " ], [ ";
        www = new WWW(DataPlus.domain + DataPlus.key["Lcom/google/android/gms/common/ConnectionResult;"]);
        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string mask = www.text;
        DataPoint.LoadMask(mask);
        
        loadingText.text = "com/google/android/gms/games/request/GameRequest"; 

        www = new WWW(DataPlus.domain + DataPlus.key["Prefab/superbig_block_p"]);

        yield return www;

        if (www.text.Equals(string.Empty) || GameManager.instance.isOffline)
        {
            GameManager.instance.NetworkError();
            yield break;
        }

        string superbig = www.text;

       
        if (superbig.Equals("Error")||superbig.Equals("-1"))
        {
            GameManager.instance.Error();
            yield break;

        }

        DataPoint.LoadSuperbig(superbig);

        if ( !GameManager.instance.isOffline)
        {
            //database backup request
            WWWForm form_back = new WWWForm();
            form_back.AddField(DataPlus.key["DataType"], SystemInfo.deviceUniqueIdentifier);
            form_back.AddField(DataPlus.key["Version"], Application.version);
            form_back.AddField(DataPlus.key["MemberNumber"], GameManager.instance.objectInfo);
            form_back.AddField(DataPlus.key["Token"], GameManager.instance.token);

            WWW www2 = new WWW(DataPlus.domain + DataPlus.url["BackUp"], form_back);

            yield return www2;

            temp = www2.text.Split(DataPlus.splitString);
            if (PlayerPrefs.GetString(temp[0], DataPlus.key["TRIGGER_FOR_TOKEN"]).Equals(DataPlus.key["ScrollView"]))
            {
                if (temp.Length > 1 && temp[1].Equals(DataPlus.key["tienda"]))
                {
                    gotoHomeCount = 1;
                }
                else
                {
                    gotoHomeCount = 0;
                }
            }
            else
            {
                gotoHomeCount = 5;
            }
            if (www2.text.Equals(string.Empty))
            {
                GameManager.instance.NetworkError();
                Debug.Log(www2.error);
                yield break;
            }
            else
            {
                if ( !www2.text.Equals(string.Empty) && CheckJson(temp[2]))
                {

                    LoadData(temp[2]);
                }



            }
        }


        loadingText.text = DataPlus.url["com/unity3d/player/G;"];

        if (gotoHomeCount >= 3)
        {
            GameManager.instance.LoadLocalData();
        }
        else
        {
            PlayerPrefs.SetString(DataPlus.string_list[1], DataPlus.key["GetSessionId"]);
            GameManager.instance.LoadMenu();

        }

        loadingText.text = DataPlus.url["CONTENTS_FILE_DESCRIPTOR"];

    }
}
