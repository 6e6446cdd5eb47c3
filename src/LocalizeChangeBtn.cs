/*
 * ChangeLanguage sets both the base and current language of the shared LocalizeManager instance to
 * this component's chosen language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeChangeBtn : MonoBehaviour
{
    public LocalizeManager localizeManager;

    public SystemLanguage language;

    public void ChangeLanguage()
    {
        LocalizeManager.instance.baseLanguage = language;
        LocalizeManager.instance.currentLanguage = language;
    }
}
