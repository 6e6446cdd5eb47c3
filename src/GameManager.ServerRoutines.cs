/*
 * Handles a failed server call by showing an error panel with a dot animation and then reloading
 * the Loading scene. It also runs a repeating background save cycle and redeems coupons.
 * SaveToServer never ends on its own and starts the four save coroutines by name, ten seconds
 * apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

public partial class GameManager : MonoBehaviour
{	
	IEnumerator IeNetworkError()
	{
		errorAlert.SetActive(true);

		string[] LoadingFrames = {
			".","..","...", string.Empty
		};

		// Ten frames of 0.5 seconds give five seconds. The index wraps over the four frames, so
		// frame 5 shows "..".
		for (int FrameIndex = 0; FrameIndex < 10; FrameIndex =  FrameIndex+1)
		{
			errorAlertLoading.text = LoadingFrames[FrameIndex % LoadingFrames.Length];
			yield return new WaitForSeconds(0.5f);
		}

		errorAlert.SetActive(false);
		SceneManager.LoadScene("Loading");
	}

	IEnumerator SaveToServer() {
		while(true) {
			yield return new WaitForSeconds(10f);
			StartCoroutine("IeSaveStageClear");
			yield return new WaitForSeconds(10f);
			StartCoroutine("IeSaveSkillData");
			yield return new WaitForSeconds(10f);
			StartCoroutine("IeSavePointData");
			yield return new WaitForSeconds(10f);
			StartCoroutine("IeSaveObtainMaskAndBox");
			// A full cycle takes 40 seconds of staggered saves plus 180 seconds of rest.
			yield return new WaitForSeconds(60 * 3);
		}
	}

	IEnumerator GetCoupon(string couponCode)
	{
		WWWForm form = new WWWForm();

		form.AddField("Int2", MemberNo);
		form.AddField("..", LocalizeManager.instance.currentLanguage.ToString());
		form.AddField("Int2", SystemInfo.deviceUniqueIdentifier);
		form.AddField("  +", Coin.ToString());
		form.AddField("CHALLENGE_CURRENT_LEVEL", RemainCash);
		form.AddField("(Lcom/google/android/gms/common/api/ResultCallback;)V", couponCode);

		WWW request = new WWW("https://game-server.example/wb/etc.Coupon.php", form);
		yield return request;
		if(request.text.Equals(string.Empty))
			NetworkError();
		else
		{
			JsonCoupon json = JsonUtility.FromJson<JsonCoupon>(request.text);

			if(json.error_msg.Equals(string.Empty))
			{
				// Unlike IeCouponSubmit, the message lists only the granted amounts, one per line,
				// without labels.
				StringBuilder sb = new StringBuilder();

				if(json.coin > 0)
				{
					Coin = Coin + json.coin;
					sb.Append(json.coin);
					sb.AppendLine();
				}

				if(json.cash > 0)
				{
					RemainCash = RemainCash + json.cash;
					sb.Append(json.cash);
					sb.AppendLine();
				}

				if(json.point > 0)
				{
					RemainPoint = RemainPoint + json.point;
					sb.Append(json.point);
					sb.AppendLine();
				}

				audioAlert.Play();
				Alert(sb.ToString());
			}
			else
			{
				audioAlert.Play();
				Alert(json.error_msg);
			}
		}
		// Reached on every path once the reply is handled, including the network-error path.
		this.couponCoroutine = null;
	}
}
