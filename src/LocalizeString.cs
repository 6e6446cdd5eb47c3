/*
 * Sets an attached Text's string once at Start, looking up index in the current language's
 * entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeString : MonoBehaviour 
{

	public int index;

	void Start()
	{
		if(GetComponent<Text>() != null)
		{
			GetComponent<Text>().text = LocalizeManager.instance.languageDic[LocalizeManager.instance.currentLanguage][index];
		}
	}

}
