/*
 * On start, writes the member number and this device's unique identifier into the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BanDeviceId : MonoBehaviour {

    // Use this for initialization
    void Start () {
        Text lblConsole = GetComponent<Text>();
        lblConsole.text = "Member Id : " + GameManager.Instance.MemberNo + "," + SystemInfo.deviceUniqueIdentifier;
    }
}
