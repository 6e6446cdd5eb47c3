/*
 * Shows the capped best level as "Lv.N" in this Text at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBoxLv : MonoBehaviour
{
	void Start ()
	{
GetComponent<Text>().text = "Lv."+LevelRecord.BestLevelCapped;
	}
}
