/*
 * Sets this object's Image sprite once at Start, chosen by LocalizeManager's current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeImage : MonoBehaviour {

	/// <summary>
	/// Ordered Korean, English, Japanese, Chinese, German, Spanish at indices 0 to 5.
	/// </summary>
	public Sprite[] sprites;

	private void Start () {
		// Without an Image component the language is not read and nothing changes.
		if(GetComponent<Image>() != null){
		switch(LocalizeManager.instance.currentLanguage){
		case SystemLanguage.Korean:
			GetComponent<Image>().sprite = sprites[0];
			break;
		case SystemLanguage.English:
			GetComponent<Image>().sprite = sprites[1];
			break;
		case SystemLanguage.Japanese:
			GetComponent<Image>().sprite = sprites[2];
			break;
		case SystemLanguage.Chinese:
			GetComponent<Image>().sprite = sprites[3];
			break;
		case SystemLanguage.German:
			GetComponent<Image>().sprite = sprites[4];
			break;
		case SystemLanguage.Spanish:
			GetComponent<Image>().sprite = sprites[5];
			break;
		// Any other language gets the English sprite at index 1.
		default:
			GetComponent<Image>().sprite = sprites[1];
			break;
		}
	}
	}

}
