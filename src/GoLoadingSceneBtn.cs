/*
 * Replaces all open scenes with the scene named Loading when GoLoadingScene is called.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GoLoadingSceneBtn : MonoBehaviour {
	public void GoLoadingScene()
	{
		// The name must match a scene in the build settings.
		SceneManager.LoadScene("Loading");
	}
}
