using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GooglePlayGames ;

using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;


#if !UNITY_EDITOR
using UnityEngine.Purchasing;
#endif

public partial class MainManager : MonoBehaviour
{
    private IEnumerator IOnepun()
    {
        yield return new WaitForSeconds(3.0f);
        OnepunKeyup();
    }

    IEnumerator CoinCountUp(long targetCoins)
    {
        long time = 0;
        long lastNumber = -1;
        while (time != targetCoins)
        {
            time = (long)Mathf.Lerp(time, targetCoins, 0.05f);   

            //this is to avoid number getting stuck between the last two digits
            if (lastNumber == time) 
            { 
                time = targetCoins;
                lastNumber = -1;
            }
            uiClearStoryGetCoinText.text = time.ToString("N0");
            lastNumber = time;

            yield return new WaitForSeconds(0.01f);
        }
    }

}
