/*
 * On start, opens the app's store page and quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForceUpdate : MonoBehaviour {
    // Use this for initialization
    void Start () {
        Application.OpenURL("market://details?id=com.Cyverex.WallBreaker");
        Application.Quit();
    }
}
