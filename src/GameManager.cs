/*
 * Holds the GameManager singleton's player state and shared scene wiring. Exp, points, coins,
 * member number, settings and story rank are read from and written to PlayerPrefs on every access
 * rather than kept in fields. The exp and coin setters restart a display coroutine, and the point
 * setter toggles the level-up button, so the UI follows every write. Save helpers either write
 * PlayerPrefs locally or post a WWWForm to a server and apply the JSON reply. The current level
 * comes from a binary search over an exp table that LoadExp must fill first, and three CheckVaild
 * methods store a value beside a random split whose halves must sum back to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Text;
using UnityEngine.Events;
using System.Linq;
using System.Security.Cryptography;

public partial class GameManager : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Shared instance returned by Instance; the static getter only reads it, so callers get null
    /// until it has been assigned.
    /// </summary>
    static private GameManager instance = null;

    static public GameManager Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    #region Obfuscated Data
    /// <summary>
    /// Stored as a string so values beyond PlayerPrefs' int range survive; long.Parse throws if the
    /// stored text is not a number.
    /// </summary>
    public long CurrentExp
    {
        get
        {
            return (long.Parse(PlayerPrefs.GetString("CURRENT_EXP", "0")));
        }
        set
        {
            PlayerPrefs.SetString("CURRENT_EXP", value.ToString());
            // Stopping the previous run before starting a new one leaves a single exp update
            // coroutine running per write.
            if (expCoroutine != null)
                StopCoroutine(expCoroutine);
            expCoroutine = StartCoroutine(IeExpUpdate());
        }
    }

    /// <summary>
    /// Any nonzero value, including a negative one, shows the level-up button; only zero hides it.
    /// </summary>
    public int RemainPoint
    {
        get
        {
            return PlayerPrefs.GetInt("REMAIN_POINT", 0);
        }
        set
        {
            PlayerPrefs.SetInt("REMAIN_POINT", value);
            if (value == 0)
            {
                BtnLevelUp.SetActive(false);
            }
            else
            {
                BtnLevelUp.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Defaults to 200 when nothing has been saved yet. Like CurrentExp, it is kept as a string,
    /// and each write restarts the coin display coroutine.
    /// </summary>
    public long Coin
    {
        get
        {
            return (long.Parse(PlayerPrefs.GetString("REMAIN_COIN", "200")));
        }
        set
        {
            PlayerPrefs.SetString("REMAIN_COIN", value.ToString());
            if (coinCoroutine != null)
                StopCoroutine(coinCoroutine);
            coinCoroutine = StartCoroutine(IeCoinUpdate());
        }
    }
    #endregion

    #region String Data
    /// <summary>
    /// Reads -1 until a member number has been saved.
    /// </summary>
    public int MemberNo
    {
        get
        {
            return PlayerPrefs.GetInt("MEMBER_NO", -1);
        }
        set
        {
            PlayerPrefs.SetInt("MEMBER_NO", value);
        }
    }

    /// <summary>
    /// Off by default: a missing key reads as 0, so vibration stays disabled until it is turned on.
    /// </summary>
    public bool VibrateOn
    {
        get
        {
            return (PlayerPrefs.GetInt("VIBRATE_ON", 0) == 1);
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("VIBRATE_ON", 1);
            }
            else
            {
                PlayerPrefs.SetInt("VIBRATE_ON", 0);
            }
        }
    }

    /// <summary>
    /// On by default, unlike VibrateOn, because a missing key reads as 1.
    /// </summary>
    public bool SoundOn
    {
        get
        {
            return (PlayerPrefs.GetInt("SOUND_ON", 1) == 1);
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("SOUND_ON", 1);
            }
            else
            {
                PlayerPrefs.SetInt("SOUND_ON", 0);
            }
        }
    }

    /// <summary>
    /// Reads -1 until a rank is stored, for example from the stage-clear reply handled in
    /// IeSaveStageClear.
    /// </summary>
    public int StoryRank
    {
        get
        {
            return PlayerPrefs.GetInt("STORY_RANK", -1);
        }
        set
        {
            PlayerPrefs.SetInt("STORY_RANK", value);
        }
    }
    #endregion

    public Sprite[] boxSprites;
    public Sprite[] middleboxSprites;
    public Sprite[] bigboxSprites;
    public Sprite[] blackboxSprites;
    public Sprite[] ballboxSprites;
    public Sprite[] genboxSprites;
    public Sprite[] number1Sprites;
    public Sprite[] number2Sprites;
    public Sprite[] doorboxSprites;
    public Sprite[] maskboxSprites;

    public AudioSource audioClick;
    public AudioSource audioCancel;
    public AudioSource audioUse;
    public AudioSource audioRelease;
    public AudioSource audioAlert;
    public AudioSource audioCoin;
    public AudioSource audioTimer;
    public AudioSource audioBeep;
    public AudioSource audioMaskBoxMove;    // 마스크 박스 끌기 소리
    public AudioSource audioMaskBoxBreak;   // 마스크 박스 막는소리
    public AudioSource audioLevelUp;
    public AudioSource audioLeveGauge;
    public AudioSource audioDanger;
    public AudioSource audioReady;
    public AudioSource audioWin;
    public AudioSource audioPoisonCloud;
    public AudioSource bgmBattle;
    public AudioSource bgmNormal;

    public GameObject headerCanvas;

    public bool isOffline = false;
    public bool isInit; // 완료 작업에 대한 플래그
    public LoadingManager loadingManager;

    public int time;    // 게임 실행 후 흐른 시간 측정

    /// <summary>
    /// Starts IeClearData on this component, so the coroutine stops if this object is disabled or
    /// destroyed.
    /// </summary>
    public void StartInitializeDataCoroutine()
    {
        StartCoroutine(IeClearData());
    }

    // ================================================================ Network

    public void StartCartoon(int stageRange = -1)
    {
        // Any value but 0 advances the current map first. With the default -1, the cartoon of the
        // new index loads, e.g. map 2 becomes 3 and "Cartoon3" loads. A positive value still
        // advances the map but loads "Cartoon" plus that value. Only 0 leaves the map unchanged
        // and loads "Cartoon0".
        if(stageRange != 0) //-1일경우 재도전이 눌림
        { 
            Map.SetCurrentMap(Map.CurrentMap.Index + 1);
        }

        if (stageRange == -1)
            SceneManager.LoadScene("Cartoon" + Map.CurrentMap.Index);
        else
            SceneManager.LoadScene("Cartoon" + stageRange);
    }

    public void StartStory()
    {
        // The scene name comes from the current map's ClampedCurrentStage.
        SceneManager.LoadScene(Map.CurrentMap.ClampedCurrentStage.SceneName);
    }

    #region 데이터 저장 및 로드

    public void StartSaveSkillData()
    {
        // Delegates entirely to SaveLocalData_ALL.
        SaveLocalData_ALL();
    }

    /// <summary>
    /// Posts skill data with the token, member number and device id. A reply of exactly "ok" is
    /// only logged; any other reply is ignored.
    /// </summary>
    IEnumerator IeSaveSkillData()
    {
        WWWForm form = new WWWForm();
        form.AddField("TOKEN", Token);
        form.AddField("MEMBER_NO", MemberNo);
        form.AddField("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
        form.AddField("SKILL_DATA", Skill.SaveData());
        form.AddField("USE_SKILL", Skill.UsedSaveData());
        form.AddField("UNLOCK_LEVEL", Skill.UnlockLevel);

        WWW request = new WWW("https://gameserver.example/wb/skill.save.php", form);
        yield return request;

        if (request.text.Equals("ok")) Debug.Log("IeSaveSkillData Complete");
    }

    // 1. 로컬
    public void SaveLocalData()
    {
        // Writes only mask, challenge box and pet state; coins, exp and map progress are not
        // touched here.
        PlayerPrefs.SetString("OBTAIN_MASK", Mask.Summary);
        PlayerPrefs.SetString("OBTAIN_BOX", ChallengeBox.SlotSummary);
        PlayerPrefs.SetInt("OBTAIN_MASK_USE_INDEX", Mask.UsedIndex);

        PlayerPrefs.SetString("OBTAIN_PET_DATA", Pet.SaveData);
        PlayerPrefs.SetInt("OBTAIN_PET_USE_INDEX", Pet.UsedIndex);
    }

    // 구매시
    public void StartSaveBuyCash(int tempRemainCash)
    {
        // The local save runs before the coroutine starts, so PlayerPrefs already holds the new
        // state when IeSaveBuyCash begins.
        SaveLocalData_ALL();
        StartCoroutine(IeSaveBuyCash(tempRemainCash));
    }

    // 마스크 변경
    public void SaveObtainMaskAndBox()
    {
        SaveLocalData_ALL();
    }

    IEnumerator IeSavePointData()
    {
        // Returns a StatsUploadIterator with Owner set to this manager, so it can be handed to
        // StartCoroutine like any iterator method.
        return new StatsUploadIterator { Owner = this };
    }

    // 2.바로 서버
    public void StartSaveServerCoroutine()
    {
        // Starts SaveToServer at once, with no local save first.
        StartCoroutine(SaveToServer());
    }

    // 스테이지 클리어
    IEnumerator IeSaveStageClear()
    {
        // Sends the full progress snapshot in one form; coin and exp are sent as strings so their
        // long values stay intact.
        WWWForm form = new WWWForm();
        form.AddField("TOKEN", Token);
        form.AddField("MEMBER_NO", MemberNo);
        form.AddField("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
        form.AddField("SKILL_DATA", Skill.SaveData());
        form.AddField("USE_SKILL", Skill.UsedSaveData());
        form.AddField("CHALLENGE_STAGES", Map.SaveChallengeableMapStages());
        form.AddField("CHALLENGEABLE_MAP_INDEX", Map.ChallengeableMap.Index);
        form.AddField("CURRENT_MAP_INDEX", Map.CurrentMap.Index);
        form.AddField("CURRENT_STAGE_INDEX", Map.CurrentMap.CurrentStageIndex);
        form.AddField("STORY_SCORE", Map.TotalStageProgress);
        form.AddField("OBTAIN_MASK", Mask.Summary);
        form.AddField("OBTAIN_MASK_USE_INDEX", Mask.UsedIndex);
        form.AddField("OBTAIN_PET_DATA", Pet.SaveData);
        form.AddField("OBTAIN_PET_USE_INDEX", Pet.UsedIndex);
        form.AddField("OBTAIN_BOX", ChallengeBox.SlotSummary);
        form.AddField("REMAIN_COIN", Coin.ToString());
        form.AddField("REMAIN_CASH", RemainCash);
        form.AddField("CURRENT_EXP", CurrentExp.ToString());
        form.AddField("CHALLENGE_BEST_LEVEL", LevelRecord.BestChallengeLevel);

        WWW request = new WWW("https://gameserver.example/wb/stage.clear.php", form);
        yield return request;

        // An empty reply leaves both ranks as they were. A non-empty one is parsed as JSON and
        // overwrites StoryRank and ChallengeRank.
        if (!request.text.Equals(string.Empty))
        {
            JsonSaveStageClear json = JsonUtility.FromJson<JsonSaveStageClear>(request.text);
            StoryRank = json.story_rank;
            ChallengeRank = json.challenge_rank;
        }
    }

    public void CouponSubmit(string _couponString)
    {
        // A coupon request still in flight is stopped, so only the latest submitted code has its
        // reply handled.
        if (couponCoroutine != null)
            StopCoroutine(couponCoroutine);
        couponCoroutine = StartCoroutine(IeCouponSubmit(_couponString));
    }
    #endregion

    #region Stage
    [SerializeField]
    private GameObject _alert;
    [SerializeField]
    private Text _alertMsg;
    #endregion

    #region MainUI
    [SerializeField]
    public Image maskIcon;

    public void UiUpdateMask()
    {
        // With no mask in use, the icon falls back to LevelEntry.FirstSprite. Writes go through
        // Instance, so the singleton's icon changes whichever object this is called on.
        if (Mask.UsedMask() != null)
        {
            Instance.maskIcon.sprite = Mask.UsedMask().Definition.Icon;
        }
        else
        {
            Instance.maskIcon.sprite = LevelEntry.FirstSprite;
        }
    }
    #endregion

    #region DataBase
    /// <summary>
    /// Static, so one table is shared by every GameManager and outlives scene loads.
    /// CurrentLevelIndex reads it, so it must be loaded first.
    /// </summary>
    private static long[] expTable;
    public void LoadExp(string _csvData)
    {
        // The first line holds the entry count and each following line one value, e.g.
        // "3\n0\n100\n250" gives {0, 100, 250}. Lines past the count are ignored, and fewer lines
        // than the count throw.
        string[] data = _csvData.Split('\n');
        int size = int.Parse(data[0]);
        expTable = new long[size];

        for (int i = 1; i <= size; i++)
        {
            expTable[i - 1] = long.Parse(data[i]);
        }

    }
    #endregion

    Coroutine expCoroutine = null;
    IEnumerator IeExpUpdate()
    {
        // Wraps this manager in a LevelUpRoutine; the CurrentExp setter is what starts it.
        return new LevelUpRoutine { Owner = this };
    }

    Coroutine coinCoroutine = null;

    Coroutine cashRoutine = null;

    IEnumerator IeTrollTokenUpdate()
    {
        return new CountRollIterator { owner = this };
    }

    Coroutine trollTokenCoroutine = null;

    public void AlertForInGame(string _msg)
    {
    }

    #region 플래그
    private void OnLevelUp()
    {
        audioLeveGauge.Stop();
        audioLevelUp.Play();
    }
    #endregion

    public void Vibrate()
    {
        // Does nothing while VibrateOn is false, which is the default.
        if (VibrateOn) Handheld.Vibrate();
    }

    public void BgmBattle()
    {
        // Goes through Instance, so it switches the singleton's audio sources whichever object it
        // is called on.
        Instance.bgmNormal.Stop();
        Instance.bgmBattle.Play();
    }

    [SerializeField]
    private GameObject errorAlert;
    [SerializeField]
    private Text errorAlertLoading;

    private Coroutine couponCoroutine = null;
    private Coroutine alertCoroutine = null;

    public void TutorialCheck()
    {
        // Runs at most one branch per call, checked in order. If the get-point tip is showing, it
        // is swapped for the upgrade-point tip and the flag becomes 2. Otherwise, on map 0 stage 1
        // with the flag at 0 and a TimeattackManager present, the get-point tip appears and the
        // flag becomes 1. Failing both, on map 0 stage 0 with the skill flag at 0, the get-skill
        // tip shows the stage reward and achievement 0 is posted.
        if (tutorialGetPoint.activeInHierarchy)
        {
            tutorialGetPoint.SetActive(false);
            tutorialUpgradePoint.SetActive(true);
            PlayerPrefs.SetInt("TUTORIAL_GET_POINT", 2);
        }
        else if (PlayerPrefs.GetInt("TUTORIAL_GET_POINT", 0) == 0 && Map.CurrentMap.Index == 0 && Map.CurrentMap.CurrentStageIndex == 1 && TimeattackManager.Instance != null)
        {
            PlayerPrefs.SetInt("TUTORIAL_GET_POINT", 1);
            tutorialGetPoint.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("TUTORIAL_GET_SKILL", 0) == 0 && Map.CurrentMap.Index == 0 && Map.CurrentMap.CurrentStageIndex == 0 && TimeattackManager.Instance != null)
        {
            tutorialGetSkill.SetActive(true);
            // "N0" formats with group separators and no decimals, e.g. 1500 shows as 1,500 under
            // an English culture.
            tutorialGetSkillCoinText.GetComponent<Text>().text = Map.CurrentMap.ClampedCurrentStage.RewardCoin.ToString("N0");
            PlayerPrefs.SetInt("TUTORIAL_GET_SKILL", 1);
            GooglePlayManager.Instance.PostLevelAchievement(0);
        }
    }

    public GameObject tutorialGetSkill;
    public GameObject tutorialGetSkillCoinText;
    public GameObject tutorialUpgradeSkill;
    public GameObject tutorialGetPoint;
    public GameObject tutorialUpgradePoint;
    public GameObject tutorialMainHelp;
    public GameObject tutorialMenuHelp;

    private Coroutine tutorialCoroutine = null;

    /// <summary>
    /// Example: with time at 30 and 12.9 seconds since startup, the result is 42.
    /// </summary>
    public int ElapsedTime
    {
        get
        {
            // time plus whole seconds since launch.
            return time + (int)Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Finds the index i with expTable[i] &lt;= exp &lt; expTable[i+1], assuming an ascending
    /// table. With {0, 100, 250, 450} and exp 120: exp is below 450, so low is 0, high is 3 and mid
    /// is 1, and 100 &lt;= 120 &lt; 250 returns 1.
    /// </summary>
    public int CurrentLevelIndex
    {
        get
        {
            long num = CurrentExp;
            int high, low, mid;
            int count = 0;

            // Exp at or above the last entry returns the top index here. Past this point exp is
            // below the last entry, so the && below never reads mid+1 when mid is the last index.
            if (CurrentExp >= expTable[expTable.Length - 1])
            {
                return expTable.Length - 1;
            }

            high = expTable.Length - 1;
            low = 0;

            while (low <= high)
            {
                // 현재값
                mid = (low + high) / 2;

                // Caps the loop when no branch moves low or high, as with equal neighbouring
                // entries where exp matches expTable[mid] but is not below expTable[mid+1]. After
                // more passes than there are entries, it logs and returns 0.
                if (count++ > expTable.Length)
                {
                    Debug.LogError("--");
                    return 0;
                }

                if (expTable[mid] <= num && num < expTable[mid + 1])
                {
                    return mid;
                }
                else if (num < expTable[mid])
                {
                    high = mid - 1;
                }
                else if (num > expTable[mid])
                {
                    low = mid + 1;
                }
            }

            // Reached when exp is below expTable[0], e.g. a negative exp with a table starting at
            // 0, once high drops below low.
            Debug.LogError("이진탐색에 에러있음");
            return -1;
        }
    }

    public bool CheckVaildCash(int _value)
    {
        // Once a split has been stored (left is nonzero), a total that no longer equals left plus
        // right logs an error and returns false without writing. A stored left of 0 skips the
        // check.
        if (PlayerPrefs.GetInt("REMAIN_CASH_left", 0) != 0 && PlayerPrefs.GetInt("REMAIN_CASH", 0) != (PlayerPrefs.GetInt("REMAIN_CASH_left", 0) + PlayerPrefs.GetInt("REMAIN_CASH_right", 0)))
        {
            Debug.LogError("Bamm!");
            return false;
        }

        PlayerPrefs.SetInt("REMAIN_CASH", _value);
        // The int Random.Range excludes its max, so left runs from 0 to _value-1. For example, 100
        // might become 37 and 63. A _value of 0 stores 0 for both halves.
        int rand = UnityEngine.Random.Range(0, _value);
        PlayerPrefs.SetInt("REMAIN_CASH_left", rand); // 0~_value
        PlayerPrefs.SetInt("REMAIN_CASH_right", _value - rand);

        return true;
    }

    public bool CheckVaildCoin(int _value)
    {
        // Same check and split as CheckVaildCash, on the REMAIN_COIN keys.
        if (PlayerPrefs.GetInt("REMAIN_COIN_left", 0) != 0 && PlayerPrefs.GetInt("REMAIN_COIN", 0) != (PlayerPrefs.GetInt("REMAIN_COIN_left", 0) + PlayerPrefs.GetInt("REMAIN_COIN_right", 0)))
        {
            Debug.LogError("Bamm!");
            return false;
        }

        PlayerPrefs.SetInt("REMAIN_COIN", _value);
        int rand = UnityEngine.Random.Range(0, _value);
        PlayerPrefs.SetInt("REMAIN_COIN_left", rand); // 0~_value
        PlayerPrefs.SetInt("REMAIN_COIN_right", _value - rand);

        return true;
    }

    public bool CheckVaildTrollToken(int _value)
    {
        // Same check and split as CheckVaildCash, on the REMAIN_TROLLTOKEN keys.
        if (PlayerPrefs.GetInt("REMAIN_TROLLTOKEN_left", 0) != 0 && PlayerPrefs.GetInt("REMAIN_TROLLTOKEN", 0) != (PlayerPrefs.GetInt("REMAIN_TROLLTOKEN_left", 0) + PlayerPrefs.GetInt("REMAIN_TROLLTOKEN_right", 0)))
        {
            Debug.LogError("Bamm!");
            return false;
        }

        PlayerPrefs.SetInt("REMAIN_TROLLTOKEN", _value);
        int rand = UnityEngine.Random.Range(0, _value);
        PlayerPrefs.SetInt("REMAIN_TROLLTOKEN_left", rand); // 0~_value
        PlayerPrefs.SetInt("REMAIN_TROLLTOKEN_right", _value - rand);

        return true;
    }

    private long shownCoins;
    [SerializeField]
    private Text coinText;
    private int displayedTrolltoken;
    [SerializeField]
    private Text cashText;
    private int shownCash;
    [SerializeField]
    private Text trolltokenText;
    /// <summary>
    /// The RemainPoint setter shows or hides this on every write.
    /// </summary>
    [SerializeField]
    private GameObject BtnLevelUp;
    [SerializeField]
    private Text remainExpRateText;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private GameObject levelGage;
    private Coroutine levelGageCoroutine = null;
    private float displayExpRate;
    private int displayLevel;
}
