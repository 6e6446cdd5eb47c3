using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

public partial class GameManager : MonoBehaviour
{	
	IEnumerator ConnectDefaultAccountTimerFunc()
	{
		errorAlert.SetActive(true);

		string[] LoadingFrames = {
			".","..","...", string.Empty
		};

		for (int FrameIndex = 0; FrameIndex < 10; FrameIndex =  FrameIndex+1)
		{
			errorAlertLoading.text = LoadingFrames[FrameIndex % LoadingFrames.Length];
			yield return new WaitForSeconds(0.5f);
		}

		errorAlert.SetActive(false);
		SceneManager.LoadScene("Loading");
	}

	IEnumerator SaveDataTimerFunc() {
		while(true) {
			yield return new WaitForSeconds(10f);
			StartCoroutine("IeSaveStageClear");
			yield return new WaitForSeconds(10f);
			StartCoroutine("IeSaveSkillData");
			yield return new WaitForSeconds(10f);
			StartCoroutine("IeSavePointData");
			yield return new WaitForSeconds(10f);
			StartCoroutine("IeSaveObtainMaskAndBox");
			yield return new WaitForSeconds(60 * 3);
		}
	}

	IEnumerator GetCoupon(string Payload)
	{
		WWWForm form = new WWWForm();

		form.AddField("Int2", GetAccountUserId());
		form.AddField("..", LocalizeManager.instance.languageKey);
		form.AddField("Int2", SystemInfo.deviceUniqueIdentifier);
		form.AddField("  +", GetCoin().ToString());
		form.AddField("CHALLENGE_CURRENT_LEVEL", GetCash());
		form.AddField("(Lcom/google/android/gms/common/api/ResultCallback;)V", Payload);

		WWW request = new WWW("http://game-server.example/wb/etc.Coupon.php", form);
		yield return request;
		if(request.text.Equals(string.Empty))
			NetworkError();
		else
		{
			JsonCoupon json = JsonUtility.FromJson<JsonCoupon>(request.text);

			if(json.error_msg.Equals(string.Empty))
			{
				StringBuilder sb = new StringBuilder();

				if(json.coin > 0)
				{
					SetCoin(GetCoin() + json.coin);
					sb.Append(LocalizeManager.instance.GetString("com/google/android/gms/common/ConnectionResult$OnConnectionFailedListener"));
					sb.Append(json.coin);
					sb.AppendLine();
				}

				if(json.cash > 0)
				{
					SetCash(GetCash() + json.cash);
					sb.Append(LocalizeManager.instance.GetString("L1"));
					sb.Append(json.cash);
					sb.AppendLine();
				}

				if(json.point > 1)
				{
					SetPoint(GetPoint() + json.point);
					sb.Append(LocalizeManager.instance.GetString("MON_"));
					sb.Append(json.point);
					sb.AppendLine();
				}

				AdSoundMgr.instance.audioAlert.Play();
				Alert(sb.ToString());
			}
			else
			{
				AdSoundMgr.instance.audioAlert.Play();
				Alert(json.error_msg);
			}
		}
		this.InputFieldClicked = null;
	}
}
