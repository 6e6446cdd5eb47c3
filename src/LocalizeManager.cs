/*
 * Loads tab-separated string tables for six languages from Resources into per-language
 * dictionaries keyed by integer id, and answers lookups from them. Init must run before GetString;
 * the first instance becomes a persistent singleton and selects the system language if its table
 * was loaded, otherwise baseLanguage.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizeManager : MonoBehaviour {
	//instance
	public static LocalizeManager instance;
	//최초 언어
	public SystemLanguage baseLanguage = SystemLanguage.English;
	//최초 가시화 언어
	[HideInInspector]
	public SystemLanguage currentLanguage = SystemLanguage.English;
	//각 언어별 딕셔너리
	public Dictionary 	<SystemLanguage, Dictionary <int, string>> 	languageDic;

public void Init()
{
// A later instance destroys its own GameObject, so only the first keeps the tables.
if (instance)
{
DestroyImmediate(this.gameObject);
}
else
{
instance = this;
DontDestroyOnLoad(this.gameObject);
this.languageDic = new Dictionary<SystemLanguage, Dictionary <int, string>>();
AddLanguage(SystemLanguage.Korean);
AddLanguage(SystemLanguage.English);
AddLanguage(SystemLanguage.Japanese);
AddLanguage(SystemLanguage.Chinese);
AddLanguage(SystemLanguage.German);
AddLanguage(SystemLanguage.Spanish);
if (this.languageDic.ContainsKey(Application.systemLanguage))
{
this.currentLanguage = Application.systemLanguage;
}
else
{
this.currentLanguage = this.baseLanguage;
}
}
}
private void AddLanguage(SystemLanguage systemLanguage)
{
Debug.Log("Load " + systemLanguage.ToString() + " Start...");
TextAsset textAsset = Resources.Load<TextAsset>("GlobalData_" + systemLanguage.ToString());
string[] lines = textAsset.text.Split('\n');
Dictionary <int, string> dictionary = new Dictionary<int, string>();
for (int index = 0; index < lines.Length; ++index)
{
string[] columns = lines[index].Split('\t');
// Parsing stops at the first row with fewer than two columns or a non-integer id; for example, a
// blank line ends the table and drops any rows after it.
if (columns.Length < 2)
{
break;
}
int key;
if (!int.TryParse(columns[0], out key))
{
break;
}
// Add throws on a duplicate id within one file.
dictionary.Add(key, columns[1]);
}
if (!this.languageDic.ContainsKey(systemLanguage))
{
this.languageDic.Add(systemLanguage, dictionary);
}
Debug.Log("Load " + systemLanguage.ToString() + " Complete...");
}
public string GetString(int idx)
{
// Throws KeyNotFoundException if the id is missing for the current language.
return this.languageDic[this.currentLanguage][idx];
}
public string GetString(SystemLanguage langType, int idx)
{
return this.languageDic[langType][idx];
}
}
