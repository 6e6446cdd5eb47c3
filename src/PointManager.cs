/*
 * Runs the stat-point upgrade screen. On load it sets up a swiper of upgrade items and checks the
 * saved stat levels against a budget of four points per current level. Buttons then spend points
 * on the item the swiper currently shows, or pay cash to refund every level. Each spend or reset
 * changes GameManager's point and cash totals, saves through StartSavePointData, and ends with
 * UpdateUiRemainPoint to refresh the counter and the 10-point button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PointManager : SwiperManagerBase
{
    //싱글톤 인스턴스 화
    private static PointManager _instance;

    //UI Fields
    [SerializeField]
    private GameObject PointReset;

    [SerializeField]
    private Text ResetText;

    [SerializeField]
    private Text remainPoint;              //포인트 남은거 UI 텍스트

    [SerializeField]
    private Button UpgradePoint1;           //1,10 포인트 업그레이드
    [SerializeField]
    private Button UpgradePoint10;          //1,10 포인트 업그레이드

    public static PointManager Current
    {
        get { return _instance; }
    }

    //싱글톤 인스턴스 화
    private void Awake()
    {
        // Only the first instance runs setup; any later instance skips all of it.
        if (_instance == null)
        {
            _instance = this;
            items = GetComponentsInChildren<SwiperListBase>();

            // Spacing is a sixth of the screen width, with padding of half that on each side. For
            // example, a width of 1080 gives space 180, PaddingLeft -90 and PaddingRight 90.
            space = Screen.width / 6f;

            PaddingLeft = (int)(-space * 0.5f);
            PaddingRight = (int)(space * 0.5f);

            Init();
            Go(0);
            GameManager.Instance.BgmNormal();
            GameManager.Instance.TutorialCheck();
        }
    }

    private void Start()
    {
        // The budget is four points per level index minus the levels already spent. For example,
        // index 5 with 12 levels spent gives 8 points. A negative result leaves RemainPoint
        // untouched, and the next check handles that case.
        int pointCalc = GameManager.Instance.CurrentLevelIndex * 4 - DataPoint.DamageLevel - DataPoint.AttackSpeedLevel - DataPoint.CriticalRateLevel - DataPoint.CriticalDamageLevel - DataPoint.CoinPlusLevel;
        if (pointCalc >= 0)
        {
            GameManager.Instance.RemainPoint = pointCalc;
        }
        int resultSum = DataPoint.DamageLevel + DataPoint.AttackSpeedLevel + DataPoint.CriticalRateLevel + DataPoint.CriticalDamageLevel + DataPoint.CoinPlusLevel;
        // When more levels are spent than the budget allows, all five levels are zeroed and the
        // whole budget is returned. For example, index 2 with 9 levels spent resets to 8 points.
        if (resultSum > GameManager.Instance.CurrentLevelIndex * 4)
        {
            GameManager.Instance.RemainPoint = GameManager.Instance.CurrentLevelIndex * 4;
            DataPoint.DamageLevel = 0;
            DataPoint.AttackSpeedLevel = 0;
            DataPoint.CriticalRateLevel = 0;
            DataPoint.CriticalDamageLevel = 0;
            DataPoint.CoinPlusLevel = 0;
        }
        UpdateUiRemainPoint();
    }

    protected override void Update()
    {
        // Escape returns to the Menu scene, checked before the swiper's own per-frame update.
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }


        base.Update();
    }

    //1포인트 하나 업그레이드 관련
    public void ButAndUpgrade(int Point)
    {
        // Point is the number of levels to buy for the item at currentIndex, where indexes 0 to 4
        // map to the five stats. The whole request must be affordable up front. Reaching a stat's
        // last level breaks the loop, so only the levels actually added are deducted: asking for
        // 10 with 3 levels left before the maximum spends 3 points.
        if (GameManager.Instance.RemainPoint < Point)
        {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(LocalizeKeys.EP_MSG_LACK_REMAIN_POINT));
        }
        else
        {
            for (int i = 0; i < Point; i++)
            {
                if (currentIndex == 0)
                {
                    if (DataPoint.IsDamageLastLevel)
                    {
                        break;
                    }
                    DataPoint.DamageLevel++;
                }
                else if (currentIndex == 1)
                {
                    if (DataPoint.IsAttackSpeedLastLevel)
                    {
                        break;
                    }
                    DataPoint.AttackSpeedLevel++;
                }
                else if (currentIndex == 2)
                {
                    if (DataPoint.IsCriticalRateLastLevel)
                    {
                        break;
                    }
                    DataPoint.CriticalRateLevel++;
                }
                else if (currentIndex == 3)
                {
                    if (DataPoint.IsCriticalDamageLastLevel)
                    {
                        break;
                    }
                    DataPoint.CriticalDamageLevel++;
                }
                else if (currentIndex == 4)
                {
                    if (DataPoint.IsCoinPlusLastLevel)
                    {
                        break;
                    }
                    DataPoint.CoinPlusLevel++;
                }
                GameManager.Instance.RemainPoint--;
            }

            // Only the shown item is re-initialized, so its display picks up the new level.
            items[currentIndex].Init(currentIndex);

            GameManager.Instance.StartSavePointData();
            GameManager.Instance.audioClick.Play();
            UpdateUiRemainPoint();
        }
    }

    void UpdateUiRemainPoint()
    {
        // The 10-point button is shown only while at least 10 points remain.
        if (GameManager.Instance.RemainPoint >= 10)
        {
            UpgradePoint10.gameObject.SetActive(true);
        }
        else
        {
            UpgradePoint10.gameObject.SetActive(false);
        }
        remainPoint.text = LocalizeManager.instance.GetString(LocalizeKeys.EP_TITLE_REMAIN) + " : " + GameManager.Instance.RemainPoint.ToString("N0") + " P";
    }

    //초기화 관련
    public void DoPointReset()
    {
        int fee = DataPoint.ResetCost;

        if (GameManager.Instance.RemainCash < fee)
        {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(LocalizeKeys.EP_MSG_LACK_RESET_COST));
            return;
        }

        // TotalLevel is read before ResetPoint so those levels can be refunded as points. With
        // zero levels there is nothing to refund, and no cash is charged.
        int changeValue = DataPoint.TotalLevel;
        if (changeValue == 0)
        {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(LocalizeKeys.EP_MSG_CANCEL_REFUND));
            return;
        }

        DataPoint.ResetPoint();
        GameManager.Instance.audioClick.Play();
        GameManager.Instance.RemainCash -= fee;
        GameManager.Instance.RemainPoint += changeValue;

        UpdateUiRemainPoint();

        // ResetCost is read again after the reset, so the label shows the cost as it stands now.
        ResetText.text = DataPoint.ResetCost.ToString("N0");

        PointReset.SetActive(false);

        Init();

        GameManager.Instance.StartSavePointData();
    }

    public void OpenPointReset()
    {
        GameManager.Instance.audioClick.Play();
        // Fills in the current fee and opens the reset panel, which DoPointReset hides after a
        // successful reset.
        ResetText.text = DataPoint.ResetCost.ToString("N0");
        PointReset.SetActive(true);
    }
}
