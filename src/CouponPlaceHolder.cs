using UnityEngine;
using UnityEngine.UI;

public class CouponPlaceHolder : MonoBehaviour {

    public Text text;
    public Text inputField;

    // Use this for initialization
    void Awake () {
        text = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
        text.enabled = inputField.text.Equals(string.Empty);
	}
}
