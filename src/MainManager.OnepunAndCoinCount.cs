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
        long shownCoins = 0;
        long lastNumber = -1;
        while (shownCoins != targetCoins)
        {
            shownCoins = (long)Mathf.Lerp(shownCoins, targetCoins, 0.05f);   

            //this is to avoid number getting stuck between the last two digits
            if (lastNumber == shownCoins) 
            { 
                shownCoins = targetCoins;
                lastNumber = -1;
            }
            uiClearStoryGetCoinText.text = shownCoins.ToString("N0");
            lastNumber = shownCoins;

            yield return new WaitForSeconds(0.01f);
        }
    }

}
