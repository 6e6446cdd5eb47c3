/*
 * Two coroutines animate the coin and cash labels toward the current Coin and RemainCash values.
 * While isLoading is set, they jump straight to the value. Otherwise they close the gap in steps
 * about 0.01 s apart, may beep on a step, and clear their coroutine handle field once the label
 * matches the value.
 */
using System.Collections;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	#region DOOR BOX COUNTER
	IEnumerator IeCoinUpdate()
	{
		long targetCoins = Coin;

		if (isLoading)
		{
			shownCoins = targetCoins;
			coinText.text = shownCoins.ToString();
			yield break;
		}


		while (shownCoins != targetCoins)
		{
			// Each step covers 20% of the remaining gap and the cast truncates it. For example,
			// shown 96 and target 100 give 96.8, which truncates to 96; that equals lastCoinStep,
			// so the next line snaps straight to 100.
			shownCoins = (long)Mathf.Lerp(shownCoins, targetCoins, 0.2f);
			if (shownCoins == lastCoinStep) { shownCoins = targetCoins; lastCoinStep = -1; }

			// A step beeps when its last digit is 0 to 3.
			if (shownCoins % 10 <= 3) audioBeep.Play();
			coinText.text = shownCoins.ToString("N0");
			lastCoinStep = shownCoins;
			yield return new WaitForSeconds(0.01f);
		}

		coinCoroutine = null;
	}

	IEnumerator IeCashUpdate()
	{
		int targetCash = RemainCash;

		if (isLoading)
		{
			shownCash = targetCash;
			cashText.text = shownCash.ToString("N0");
			yield break;
		}


		while (shownCash != targetCash)
		{
			// Same stepping as the coin counter: 20% of the gap, truncated to int, with a snap to
			// the target once a step stops changing the value.
			shownCash = (int)Mathf.Lerp(shownCash, targetCash, 0.2f);
			if (shownCash == lastCashStep) { shownCash = targetCash; lastCashStep = -1; }

			if (shownCash % 10 <= 3) audioBeep.Play();
			cashText.text = shownCash.ToString("N0");
			lastCashStep = shownCash;
			yield return new WaitForSeconds(0.01f);
		}

		cashRoutine = null;
	}
	#endregion
}
