using UnityEngine;

public class RewardBtn : MonoBehaviour {

	void Awake(){
		if (GameManager.RankRecord.cash >= 95000 || PlayerPrefs.GetInt("alreadyRewarded",0) != 0) {
			gameObject.SetActive (false);
		}
	}
}
