/*
 * Copies the device language into a static field on startup and keeps this object alive across
 * scene loads.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    public static SystemLanguage systemLanguage;
	void Awake()
	{
		systemLanguage = Application.systemLanguage;
        DontDestroyOnLoad(this.gameObject);
    }
}
