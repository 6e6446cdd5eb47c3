/*
 * Handles menu buttons: quitting a run records a story or challenge failure and returns to the
 * Menu scene, and other buttons play a click and load a named scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public void BackInMain()
    {
        if (MainChallengeManager.Instance == null)
        {
            MainManager.Instance.StoryFail();
        }
        else
        {
            MainManager.Instance.ChallengeFail();
        }
        // Time.timeScale carries over when a scene loads, so it is set back to normal speed before
        // the menu loads.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }

    public void GoScene(string sceneName)
    {
        GameManager.Instance.audioClick.Play();
        SceneManager.LoadScene(sceneName);
    }
}
