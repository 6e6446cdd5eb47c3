using UnityEngine;

public class OnlyAndroid : MonoBehaviour {

	// Use this for initialization
	void Start () {
		#if !UNITY_ANDROID
		gameObject.SetActive (false);
		#endif
	}
}
