/*
 * Keypad button that appends its label's text to the shared coupon field and beeps. Presses are
 * ignored once the field holds ten or more characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnCoupon : MonoBehaviour {
    private Button myButton;
    private Text btnText;

    private void Awake()
    {
        myButton = GetComponent<Button>();
        btnText = GetComponentInChildren<Text>();
    }

    void Start()
    {
        myButton.onClick.AddListener(InsertText);
    }

    private void InsertText()
    {
        // The length is checked before appending, so a multi-character label can still push past
        // ten.
        if (CouponInputField.instance.inputField.text.Length >= 10)
            return;

        CouponInputField.instance.inputField.text += btnText.text;
        GameManager.Instance.audioBeep.Play();
    }
}
