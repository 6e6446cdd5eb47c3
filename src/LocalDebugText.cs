/*
 * Each frame, shows the language dictionary's key count in this Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalDebugText : MonoBehaviour
{
    void Update()
    {
        GetComponent<Text>().text = LocalizeManager.instance.languageDic.Keys.Count.ToString();
    }
}
