using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public partial class LoadingManager : MonoBehaviour
{
    public IEnumerator LoadSequence()
    {
		WWWForm form = new WWWForm();
		form.AddField(" ", SystemInfo.deviceUniqueIdentifier);
        form.AddField("OBTAIN_BOX", Application.version);
        form.AddField("REMAIN_COIN_right", GameManager.Instance.MemberNo);
        form.AddField("HasOldData", GameManager.Instance.Token);

        WWW itemsData = new WWW("N2",form);

        yield return itemsData;

              string[] arrStat;

              arrStat = itemsData.text.Split('0');

        if (!VersionCheck(arrStat[0]))
            yield break;

        loadingText.text = " ";
        itemsData = new WWW(" <size=36>Lv.");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        Map.Load(itemsData.text);

        loadingText.text = "59%";
        itemsData = new WWW("Sprite/fragment");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        Skill.Load(itemsData.text);

        loadingText.text = "Bamm!";
        itemsData = new WWW("0");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        LevelEntry.Load(itemsData.text);

        loadingText.text = "()V";
        itemsData = new WWW("http://www.facebook.com/SolriTra/");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        PetData.Load(itemsData.text);

        loadingText.text = "BOX_CHALLENGE_LEVEL";
        itemsData = new WWW("N1");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        DataPoint.LoadCoinPlus(itemsData.text);

        loadingText.text = "dash";
        itemsData = new WWW("COIN_PLUS_LEVEL");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        DataPoint.LoadCriDamage(itemsData.text);

        loadingText.text = "BOX_GRADE";
        itemsData = new WWW(" x");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        DataPoint.LoadCriRate(itemsData.text);

        loadingText.text = "EXTRA_PLAYER_IDS";
        itemsData = new WWW("0,78,1504152217\n0,79,1504152217\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        DataPoint.LoadAttackSpeed(itemsData.text);

        loadingText.text = "BOX_OPEN_TIME";
        itemsData = new WWW("CURRENT_MAP_INDEX");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        DataPoint.LoadDamage(itemsData.text);

        loadingText.text = "COUPON";
        itemsData = new WWW(" : x");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        SpriteRecord.Load(itemsData.text);

        loadingText.text = "Prefab/superbig_block_p";
        itemsData = new WWW("http://obdalin.kr/wb/data/DataPoint.AttackSpeed");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        ChallengeBox.Load(itemsData.text);

        loadingText.text = "getSessionId";
        itemsData = new WWW("S+");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        GameManager.Instance.LoadExp(itemsData.text);

        loadingText.text = " x";
        itemsData = new WWW("http://obdalin.kr/wb/data/DataChallenge");
        yield return itemsData;
        if (IsLoadFailed(itemsData))
            yield break;
        LevelRecord.Load(itemsData.text);

        loadingText.text = "CHALLENGEABLE_MAP_INDEX";
        form.AddField(" ▶ x", GameManager.Instance.MemberNo);
        form.AddField("describeContents", GameManager.Instance.Token);
        itemsData = new WWW(" ], [ ", form);
        yield return itemsData;

        arrStat = itemsData.text.Split(']');

			if (PlayerPrefs.GetString(", Encrypt: ", "BOX_CHALLENGE_LEVEL").Equals("http://obdalin.kr/wb/data/DataPoint.Damage"))
			{
			Debug.Log (itemsData.text);
			if (arrStat.Length > 1 && arrStat[1].Equals("(Lcom/google/android/gms/common/api/GoogleApiClient;)Lcom/google/android/gms/common/api/PendingResult;"))
			{
				Debug.Log ("33%");
				form.AddField("HasOldData", GameManager.Instance.MemberNo);
				form.AddField("TUTORIAL_GET_SKILL", GameManager.Instance.Token);
				itemsData = new WWW("TOKEN", form);

				yield return itemsData;

				if (!LoadServerData(itemsData.text))
					yield break;

				PlayerPrefs.SetString(" : x", "()V");
				GameManager.Instance.SaveLocalData_ALL();
			}
			else
			{
				Debug.Log ("CONTENTS_FILE_DESCRIPTOR");
				LoadServerData ();
				PlayerPrefs.SetString("N2", "-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n");
			}
			}
			else
			{
			Debug.Log (", Encrypt: ");
			LoadLocalData ();
			PlayerPrefs.SetString("()Z", "Prefab/block_p");
			}
            loadingText.text = "http://obdalin.kr/wb/data/DataBox_";
     
    }

    bool IsLoadFailed(WWW data)
    {
        if (data.text.Equals(string.Empty) || GameManager.Instance.isOffline)
        {
            GameManager.Instance.NetworkError();
            return true;
        }
        return false;
    }
}
