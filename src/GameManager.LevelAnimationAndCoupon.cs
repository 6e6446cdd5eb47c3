/*
 * Animates the experience gauge and level label toward the player's current level, and redeems
 * coupons against the game server. SetLevelExpAnimation reads CurrentExp, CurrentLevelIndex and
 * ExpRate. It writes the shared displayLevel and displayExpRate fields that drive levelGage,
 * levelText and remainExpRateText, and clears expCoroutine when its animation finishes.
 * IeCouponSubmit posts the session, the balances and a coupon code. It then adds any granted coin,
 * cash and points and reports them through Alert.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour
{
    private IEnumerator SetLevelExpAnimation()
    {
        long StartingExp = CurrentExp;
        int targetLevel = CurrentLevelIndex;
        // ExpRate gives the progress inside the level as a fraction, and returns 1.0 at the last
        // level of expTable.
        float TargetRate = ExpRate(targetLevel);

        // During loading the gauge snaps to its final state with no sound, no level-up calls and
        // no point reward, and expCoroutine is left as it was.
        if (isLoading)
        {
            displayExpRate = TargetRate;
            displayLevel = targetLevel;

            levelText.text = "Level" + displayLevel;
            levelGage.transform.localScale = new Vector3(displayExpRate, 1.0f, 1.0f);
            remainExpRateText.text = displayExpRate.ToString("F1");

            yield break;
        } 
        
        audioLeveGauge.Play();

        // Counted from the level shown so far: shown 3 and target 5 give 2. A zero or negative gap
        // grants nothing and skips the level-up loop.
        int bonusPoints = targetLevel - displayLevel;

        if (bonusPoints > 0)
        {
            RemainPoint += bonusPoints * 1; //레벨당 1포인트씩 보상.
        }
        
        while (displayLevel < targetLevel)
        {
            OnLevelUp();

            // Lerp moves a fraction Time.deltaTime*6 of the remaining gap per step and never lands
            // on 100, so the loop stops at 99. With deltaTime 0.02, a value of 50 becomes 56.
            while (displayExpRate < 99)
            {
                displayExpRate = Mathf.Lerp(displayExpRate, 100, Time.deltaTime * 6.0f);
                levelGage.transform.localScale = new Vector3(displayExpRate, 1.0f, 1.0f);
                remainExpRateText.text = displayExpRate.ToString("F1");
                yield return new WaitForSeconds(0.05f);
            }   

            displayLevel++;

            levelText.text = "Level" + displayLevel;
            displayExpRate = 01f;
            levelGage.transform.localScale = new Vector3(displayExpRate, 1.0f, 1.0f);
            remainExpRateText.text = displayExpRate.ToString("F1");
        }

        // Stops once the shown rate is within 1 of the target. If it is already at or above the
        // target, nothing moves.
        while (TargetRate - displayExpRate >= 1)
        {
            displayExpRate = Mathf.Lerp(displayExpRate, TargetRate, Time.deltaTime * 5.0f);
            levelGage.transform.localScale = new Vector3(displayExpRate, 1.0f, 1.0f);
            remainExpRateText.text = displayExpRate.ToString("F1");
            yield return new WaitForSeconds(0.3f);
        } 

        expCoroutine = null;
    }

    IEnumerator IeCouponSubmit(string couponCode)
    {
        WWWForm form = new WWWForm();
        form.AddField("TOKEN", Token);
        form.AddField("MEMBER_NO", MemberNo);
        form.AddField("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
        form.AddField("REMAIN_COIN", Coin.ToString());
        form.AddField("REMAIN_CASH", RemainCash);
        form.AddField("COUPON", couponCode);
        WWW request = new WWW("https://game-server.example/wb/coupon.php", form);
        yield return request;
        // An empty body is treated as a failed request.
        if (!request.text.Equals(string.Empty))
        {
            var _json = JsonUtility.FromJson<JsonCoupon>(request.text);
            if (_json.error_msg.Equals(string.Empty))
            {
                var _sb = new System.Text.StringBuilder();
                if (_json.coin > 0)
                {
                    Coin += _json.coin;
                    _sb.Append(LocalizeManager.instance.GetString(38) + " + ");
                    _sb.Append(_json.coin);
                    _sb.AppendLine();
                }
                if (_json.cash > 0)
                {
                    // Goes through the RemainCash setter, which checks the value and starts
                    // IeCashUpdate.
                    RemainCash += _json.cash;
                    _sb.Append(LocalizeManager.instance.GetString(39) + " + ");
                    _sb.Append(_json.cash);
                    _sb.AppendLine();
                }
                if (_json.point > 0)
                {
                    RemainPoint += _json.point;
                    _sb.Append(LocalizeManager.instance.GetString(9) + " + ");
                    _sb.Append(_json.point);
                    _sb.AppendLine();
                }
                Instance.audioAlert.Play();
                Alert(_sb.ToString());
            } else
            {
                Instance.audioAlert.Play();
                Alert(_json.error_msg);
            }
        }
        else
        {
            NetworkError();
        }
        // Runs on every path, so the request is released and couponCoroutine is reset even after
        // an error.
        request.Dispose();
        couponCoroutine = null;        
    }
}
