/*
 * Chains the child buttons: only the first starts visible, each click reveals the next, and the
 * last loads the Stage scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Cartoon : MonoBehaviour
{
	private Button[] buttons;

	void Awake ()
	{
		buttons = base.GetComponentsInChildren<Button>();
		for (int i = 0; i < buttons.Length; i++)
		{
			if(i == buttons.Length - 1)
			{
				buttons[i].onClick.AddListener(delegate
				{
					SceneManager.LoadScene("Stage");
				});
			}
			else
			{
				// Copied to a local so each listener captures its own next button, not the shared
				// loop index.
				var button = buttons[i+1];
				buttons[i].onClick.AddListener(delegate
				{
					button.gameObject.SetActive(true);
				});
			}
			if(i != 0)
			buttons[i].gameObject.SetActive(false);
		}
	}
}
