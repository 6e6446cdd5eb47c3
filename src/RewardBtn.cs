/*
 * Hides this button on wake if cash is at least 95000 or the saved "alreadyRewarded" flag is
 * nonzero.
 */
using UnityEngine;

public class RewardBtn : MonoBehaviour {

	void Awake(){
		if (GameManager.Instance.RemainCash >= 95000 || PlayerPrefs.GetInt("alreadyRewarded",0) != 0) {
			gameObject.SetActive (false);
		}
	}
}
