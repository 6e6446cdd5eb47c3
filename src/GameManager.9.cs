using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour
{
    private IEnumerator SetLevelExpAnimation()
    {
        long StartingExp = collectTotalExp;
        int targetLevel = ReturnLevel(StartingExp);
        float TargetRate = ReturnRemainExpRate(targetLevel);

        if (isLoading)
        {
            prevRemainExpRate = TargetRate;
            prevLevel = targetLevel;

            levelText.text = "Level" + prevLevel;
            levelGage.transform.localScale = new Vector3(prevRemainExpRate, 1.0f, 1.0f);
            remainExpRateText.text = prevRemainExpRate.ToString("F1");

            yield break;
        } 
        
        audioLeveGauge.Play();

        int BonusExp = targetLevel - prevLevel;

        if (BonusExp > 0)
        {
            PointValue += BonusExp * 1; //레벨당 1포인트씩 보상.
        }
        
        while (prevLevel < targetLevel)
        {
            OnLevelUp();

            while (prevRemainExpRate < 100)
            {
                prevRemainExpRate = Mathf.Lerp(prevRemainExpRate, 100, Time.deltaTime * 6.0f);
                levelGage.transform.localScale = new Vector3(prevRemainExpRate, 1.0f, 1.0f);
                remainExpRateText.text = prevRemainExpRate.ToString("F1");
                yield return new WaitForSeconds(0.05f);
            }   

            prevLevel++;

            levelText.text = " + " + prevLevel;
            prevRemainExpRate = 01f;
            levelGage.transform.localScale = new Vector3(prevRemainExpRate, 1.0f, 1.0f);
            remainExpRateText.text = prevRemainExpRate.ToString("F1");
        }

        while (TargetRate - prevRemainExpRate >= 1)
        {
            prevRemainExpRate = Mathf.Lerp(prevRemainExpRate, TargetRate, Time.deltaTime * 5.0f);
            levelGage.transform.localScale = new Vector3(prevRemainExpRate, 1.0f, 1.0f);
            remainExpRateText.text = prevRemainExpRate.ToString("F1");
            yield return new WaitForSeconds(0.3f);
        } 

        levelRoutine = null;
    }

    IEnumerator RedeemCoupon(string Payload)
    {
        WWWForm form = new WWWForm();
        form.AddField("TOKEN", userToken);
        form.AddField("MEMBER_NO", memberNo);
        form.AddField("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
        form.AddField("REMAIN_COIN", CoinValue.ToString());
        form.AddField("REMAIN_CASH", CashValue);
        form.AddField("COUPON", Payload);
        WWW request = new WWW("https://game-server.example/wb/coupon.php", form);
        yield return request;
        if (!request.text.Equals(string.Empty))
        {
            var _json = JsonUtility.FromJson<JsonCoupon>(request.text);
            if (_json.error_msg.Equals(string.Empty))
            {
                var _sb = new System.Text.StringBuilder();
                if (_json.coin > 0)
                {
                    CoinValue += _json.coin;
                    _sb.Append(LocalizeManager.instance.GetString(38) + " + ");
                    _sb.Append(_json.coin);
                    _sb.AppendLine();
                }
                if (_json.cash > 0)
                {
                    CashValue += _json.cash;
                    _sb.Append(LocalizeManager.instance.GetString(39) + " + ");
                    _sb.Append(_json.cash);
                    _sb.AppendLine();
                }
                if (_json.point > 0)
                {
                    PointValue += _json.point;
                    _sb.Append(LocalizeManager.instance.GetString(9) + " + ");
                    _sb.Append(_json.point);
                    _sb.AppendLine();
                }
                RankRecord.audioAlert.Play();
                Alert(_sb.ToString());
            } else
            {
                RankRecord.audioAlert.Play();
                Alert(_json.error_msg);
            }
        }
        else
        {
            NetworkError();
        }
        couponRoutine = null;        
    }
}
