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
        while (GameManager._INSTANCE == null || GameManager._INSTANCE.isInit == false || Manager.isLocalLoadComplete == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        {
            GameManager._INSTANCE.Coin = long.Parse(PlayerPrefs.GetString("REMAIN_COIN", "200"));
            GameManager._INSTANCE.Point = PlayerPrefs.GetInt("REMAIN_POINT", 0);
            GameManager._INSTANCE.Cash = PlayerPrefs.GetInt("REMAIN_CASH", 0);
            GameManager._INSTANCE.TrollToken = PlayerPrefs.GetInt("REMAIN_TROLLTOKEN", 0);
            GameManager._INSTANCE.CurrentExp = long.Parse(PlayerPrefs.GetString("CURRENT_EXP", "0"));

            Mask.Load(PlayerPrefs.GetString("OBTAIN_MASK", ""), PlayerPrefs.GetInt("OBTAIN_MASK_USE_INDEX", -1));
            Pet.Load(PlayerPrefs.GetString("OBTAIN_PET_DATA", ""), PlayerPrefs.GetInt("OBTAIN_PET_USE_INDEX", -1));

            GameManager._INSTANCE.UiUpdateMask();

            ChallengeBox.LoadMember(PlayerPrefs.GetString("OBTAIN_BOX", "-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n"));


            GameManager._INSTANCE.isLoading = false;

            GameManager._INSTANCE.StartSaveServerCoroutine();

            SceneManager.LoadScene("Menu");
        }
    }
}
