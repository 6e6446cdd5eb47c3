/*
 * Waits until the game manager exists and is initialized and the linked loading manager reports
 * local loading done, then restores saved coins, points, cash, tokens, experience, masks, pets and
 * challenge boxes from PlayerPrefs, starts the server save coroutine and opens the Menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// 게임의 로딩처리를 한다
/// </summary>
public class LastLoadingManager : MonoBehaviour
{
    public LoadingManager Manager;

    // Use this for initialization
    IEnumerator Start()
    {
        // Start returns IEnumerator, so Unity runs it as a coroutine and this check repeats once
        // per frame.
        while (GameManager.Instance == null || GameManager.Instance.isInit == false || Manager.isLocalLoadComplete == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        {
            // Coin and experience are stored as strings so they can hold long values; a saved
            // string that does not parse makes long.Parse throw.
            GameManager.Instance.Coin = long.Parse(PlayerPrefs.GetString("REMAIN_COIN", "200"));
            GameManager.Instance.RemainPoint = PlayerPrefs.GetInt("REMAIN_POINT", 0);
            GameManager.Instance.RemainCash = PlayerPrefs.GetInt("REMAIN_CASH", 0);
            GameManager.Instance.RemainTrollToken = PlayerPrefs.GetInt("REMAIN_TROLLTOKEN", 0);
            GameManager.Instance.CurrentExp = long.Parse(PlayerPrefs.GetString("CURRENT_EXP", "0"));

            Mask.Load(PlayerPrefs.GetString("OBTAIN_MASK", ""), PlayerPrefs.GetInt("OBTAIN_MASK_USE_INDEX", -1));
            Pet.Load(PlayerPrefs.GetString("OBTAIN_PET_DATA", ""), PlayerPrefs.GetInt("OBTAIN_PET_USE_INDEX", -1));

            GameManager.Instance.UiUpdateMask();

            // With nothing saved, the default is five lines of three -1 values.
            ChallengeBox.LoadMember(PlayerPrefs.GetString("OBTAIN_BOX", "-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n"));


            GameManager.Instance.isLoading = false;

            GameManager.Instance.StartSaveServerCoroutine();

            SceneManager.LoadScene("Menu");
        }
    }
}
