/*
 * Submits the coupon code from the shared input field on button click, then clears the field.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnCouponReset : MonoBehaviour {
    private Button button;

    void Start()
    {
        // Relies on Awake having already fetched the button.
        button.onClick.AddListener(PushCouponCode);
    }

    void PushCouponCode()
    {
        GameManager.Instance.audioBeep.Play();
        GameManager.Instance.CouponSubmit(CouponInputField.instance.inputField.text);
        CouponInputField.instance.inputField.text = string.Empty;
    }

    void Awake()
    {
        button = GetComponent<Button>();
    }

    private void Update()
    {
        // Clicking is allowed only while ten or more characters are entered.
        if(CouponInputField.instance.inputField.text.Length>=10)
        {
            button.interactable = true;
        }
        else
        {
            button.interactable = false;
        }
    }
}
