/*
 * Holds the coupon entry text behind a static instance, which keypad buttons write into; delete
 * presses beep, then trim or clear it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CouponInputField : MonoBehaviour {

    public static CouponInputField instance;
    public Text inputField;

    private void Awake()
    {
        instance = this;
        inputField = transform.Find("Text").GetComponent<Text>();
    }

    public void DeleteBtn(bool isBackSpace)
    {
        GameManager.Instance.audioBeep.Play();

        // Backspace removes the last character. Any other press, or a backspace on empty text,
        // clears the field.
        if (isBackSpace && inputField.text.Length > 0)
        {
            inputField.text = inputField.text.Substring(0, inputField.text.Length - 1);
        }
        else
            inputField.text = string.Empty;
    }
}
