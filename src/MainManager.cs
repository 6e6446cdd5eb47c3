/*
 * Runs the battle scene. On Start it lays out the skill buttons, the movement keys and the
 * boundary walls relative to the camera viewport, then sends each touch to whatever collider the
 * finger lands on. Stage results go through StoryClear and ChallengeFail: each calls MainEnd,
 * plays a sound and shows a result panel, and StoryClear also pays coin and experience scaled by
 * the equipped mask. The isReady flag gates StoryClear and NormalAttackEnd. Coroutine handles are
 * kept in fields so that a skill's previous run can be stopped before it restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class MainManager : MonoBehaviour
{

    private static MainManager instance;
    /// <summary>
    /// While true, StoryClear and NormalAttackEnd return at once without doing anything.
    /// </summary>
    public bool isReady = true;

    // UIS
    [SerializeField]
    private GameObject uiClearStory;
    [SerializeField]
    private Text uiClearStoryGetCoinText;

    [SerializeField]
    private Text uiClearStoryGetCashText;

    [SerializeField]
    private Text uiClearStoryTitle;

    [SerializeField]
    private GameObject uiClearStoryBtnBack;
    [SerializeField]
    private GameObject uiClearStoryBtnCharactor;


    [SerializeField]
    private GameObject uiClearChallenge;
    [SerializeField]
    private GameObject uiClearChallengeWhenObtainBox;
    [SerializeField]
    private GameObject uiClearChallengeWhenNoneObtainBox;
    [SerializeField]
    private GameObject uiClearChallengeWhenNoneObtainBoxNextBtn;
    [SerializeField]
    private GameObject uiClearChallengeWhenObtainBoxNextBtn;
    [SerializeField]
    private Image uiClearChallengeBoxIcon;
    [SerializeField]
    private Text uiClearChallengeBoxName;
    [SerializeField]
    private Text uiClearChallengeTitle;
    [SerializeField]
    private Text uiClearChallengeBoxInfo;


    [SerializeField]
    private GameObject uiFailStory;
    [SerializeField]
    private Text uiFailStoryTitle;

    [SerializeField]
    private Text uiTitle;
    [SerializeField]
    private GameObject uiFailChallenge;
    [SerializeField]
    private Text uiFailChallengeTitle;


    [SerializeField]
    private Text uiStartTitle;


    [SerializeField]
    private Text uiStartText;


    /// <summary>
    /// Six slots: slot 0 holds the normal attack button and slots 1 to Skill.UnlockLevel hold the
    /// equipped skills; a slot whose skill is null stays null.
    /// </summary>
    private BtnSkill[] SkillButtons;


    [SerializeField]
    private BtnSkill btnSkill;
    [SerializeField]
    private GameObject WallLeft;
    [SerializeField]
    private GameObject WallRight;
    [SerializeField]
    private GameObject WallBottom;
    [SerializeField]
    private GameObject WallTop;


    [SerializeField]
    private Sprite nomralAttackIcon;


    [SerializeField]
    private GameObject boom;
    private Attack[] Attacks;



    public Char charactor;

    private Animator CharacterAnimator;
    private GenFragment FragmentGenerator;
    private Rigidbody2D CharacterBody;
    private float moveSpeed = 6f;
    [SerializeField]
    private Tornado tornado;

    [SerializeField]
    private GameObject keyWrap;
    [SerializeField]
    private GameObject keyLeft;
    [SerializeField]
    private GameObject keyRight;
    [SerializeField]
    private GameObject blackhole;

    [SerializeField]
    private GameObject golemIdle;
    [SerializeField]
    private GameObject golemAttack;
    [SerializeField]
    private GameObject adogen;

    [SerializeField]
    private Animator split;
    [SerializeField]
    private Animator sizedown;

    public List<int> equipSkillList;

    [SerializeField]
    private Animator skillRift;



    [SerializeField]
    private Attack onepun;
    [SerializeField]
    private GameObject btmGage;

    [SerializeField]
    private GameObject fire;

    [SerializeField]
    private Animator daggerstorm;
    [SerializeField]
    private Attack[] dagger;

    private float LeftBound;
    private float RightBound;
    private float onepunStartTime;

    [SerializeField]
    private PosionCloud poisonCloud;

    [SerializeField]
    private GameObject fireWalkUnit;

    [SerializeField]
    private Animator hellHoundObj;
    [SerializeField]
    private SpriteRenderer mask;

    /// <summary>
    /// Parallel to TouchFingerIds: entry n here belongs to finger n there, so both lists must
    /// always be added to and removed from together.
    /// </summary>
    private List<Transform> TouchedTransforms;
    private List<int> TouchFingerIds;

    private Coroutine firewalkRoutine;


    private bool IsFiring;
    private float FireTimer;

    private Coroutine golemRoutine;

    private Coroutine blackholeRoutine;

    private Coroutine splitRoutine;
    private Coroutine boomRoutine;
    private Coroutine onepunRoutine;

    public bool isSKillWait;

    [SerializeField]
    private GameObject uiBackMenu;

    public Animator baldoEffectAnim;


    /// <summary>
    /// Works in world space through ViewportToWorldPoint and treats the screen as 1000 units high
    /// and 1000 times the aspect ratio wide; at 1920x1080 uirange.x is about 1777.8, so scale =
    /// 177.78 / 157 ≈ 1.13.
    /// </summary>
    private void SetUiPos()
    {
        var ratio = (float)Screen.width / Screen.height;
        var uirange = new Vector2(1000 * ratio, 1000);

        SkillButtons = new BtnSkill[6];
        // The normal attack button sits at viewport (0.9, 0.1), the bottom-right corner, with z -1
        // where the character and walls use z 0.
        SkillButtons[0] = Instantiate(btnSkill, keyWrap.transform);
        var position = Camera.main.ViewportToWorldPoint(new Vector2(0.9f, 0.1f));
        position.z = -1;
        var scale = uirange.x * 0.1f / 157f;
        SkillButtons[0].transform.position = position;
        SkillButtons[0].transform.localScale = Vector2.one * scale;
        SkillButtons[0].inner.sprite = nomralAttackIcon;

        position = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.2f));
        position.z = 0;
        charactor.transform.position = position;


        position = Camera.main.ViewportToWorldPoint(new Vector2(0.1f, 0.1f));
        position.z = -1;
        keyLeft.transform.position = position;
        position = Camera.main.ViewportToWorldPoint(new Vector2(0.2f, 0.1f));
        position.z = -1;
        keyRight.transform.position = position;

        keyLeft.transform.localScale = Vector2.one * scale;
        keyRight.transform.localScale = Vector2.one * scale;

        for (int i = 1; i <= Skill.UnlockLevel; i++)
        {
            // Button slot i shows skill slot i - 1. A null skill leaves a gap in the row and no
            // button.
            var usedSkill = Skill.UsedSkillAt(i - 1);
            if (usedSkill != null)
            {
                SkillButtons[i] = Instantiate(btnSkill, keyWrap.transform);
                // x = 0.9 - UnlockLevel*0.1 - 0.1 + 0.1*i; with UnlockLevel 3 the buttons land at
                // 0.6, 0.7 and 0.8, just left of the attack button at 0.9.
                position = Camera.main.ViewportToWorldPoint(new Vector2(0.9f - Skill.UnlockLevel * 0.1f - 0.1f + (0.1f * i), 0.1f));
                position.z = -1;
                SkillButtons[i].transform.position = position;
                SkillButtons[i].transform.localScale = Vector2.one * scale;
                SkillButtons[i].Init(Skill.UsedSkillAt(i - 1));
            }
        }

        // The top wall sits at viewport y 1.3, above the visible area. The side walls are centred
        // on the top edge and are twice the screen height tall, and the bottom wall is 0.4 of the
        // height thick.
        position = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 1.3f));
        position.z = 0;
        WallTop.transform.position = position;
        WallTop.transform.localScale = new Vector2(uirange.x, uirange.y * 0.1f);

        position = Camera.main.ViewportToWorldPoint(new Vector2(0, 1f));
        position.z = 0;
        WallLeft.transform.position = position;
        WallLeft.transform.localScale = new Vector2(uirange.x * 0.1f, uirange.y * 2f);

        position = Camera.main.ViewportToWorldPoint(new Vector2(1, 1f));
        position.z = 0;
        WallRight.transform.position = position;
        WallRight.transform.localScale = new Vector2(uirange.x * 0.1f, uirange.y * 2f);

        position = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0));
        position.z = 0;
        WallBottom.transform.position = position;
        WallBottom.transform.localScale = new Vector2(uirange.x, uirange.y * 0.4f);



    }


    /// <summary>
    /// The fire is placed at the character's x and y, with z forced to 0.
    /// </summary>
    private void fireStart()
    {
        fire.SetActive(true);
        fire.transform.position = new Vector3(charactor.transform.position.x, charactor.transform.position.y, 0);
    }

    /// <summary>
    /// Escape opens the pause menu. A touch that begins over a collider receives OnTouchDown and
    /// its finger is recorded, so that the same transform later gets OnTouchUp. A touch that began
    /// over nothing has no entry, so its release is ignored.
    /// </summary>
    private void InputTouch()
    {

        #region back key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickPause();
        }
        #endregion

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                var t = Input.GetTouch(i);

                if (t.phase == TouchPhase.Began)
                {
                    var pos = (Vector2)Camera.main.ScreenToWorldPoint(t.position);
                    // A zero direction and zero distance make this a point test at the touch
                    // position rather than a real ray.
                    var h = Physics2D.Raycast(pos, Vector2.zero, 0);
                    if (h.collider != null)
                    {
                        h.transform.SendMessage("OnTouchDown");
                        TouchedTransforms.Add(h.transform);
                        TouchFingerIds.Add(t.fingerId);
                    }
                }

                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    for (int n = 0; n < TouchFingerIds.Count; n++)
                    {
                        if (TouchFingerIds[n] == t.fingerId)
                        {
                            // SendMessage with default options logs an error if the object has no
                            // OnTouchUp method. Only the first entry for this finger is removed.
                            TouchedTransforms[n].SendMessage("OnTouchUp");
                            TouchedTransforms.RemoveAt(n);
                            TouchFingerIds.RemoveAt(n);
                            break;
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// attack_rate is set from the current attack speed before the layout is built. The mask sprite
    /// is replaced only when a mask is equipped.
    /// </summary>
    private void Start()
    {
        CharacterAnimator.SetFloat("attack_rate", DataPoint.CurrentAttackSpeed);
        SetUiPos();
        var info = Mask.UsedMask();
        if (info != null)
        {
            mask.sprite = info.Definition.Icon;
        }
        GameManager.Instance.audioAlert.Play();
        GameManager.Instance.BgmBattle();

    }


    /// <summary>
    /// The title is built before Map.ClearCurrentStage, which may change the current map and stage.
    /// Coin uses both the mask rate and DataPoint.CurrentCoinPlus, but exp uses only the mask rate.
    /// For example, RewardCoin 100 with CoinRate 1.5 and CoinPlus 2 gives 300; the cast to long
    /// drops any fraction.
    /// </summary>
    public void StoryClear()
    {
        if (isReady)
        {
            return;
        }
        MainEnd();
        GameManager.Instance.audioWin.Play();

        uiClearStoryTitle.text = $"{Map.CurrentMap.Name} {Map.CurrentMap.ClampedCurrentStage.Index} {LocalizeManager.instance.GetString(78)}";
        uiClearStory.SetActive(true);

        var moneyMul = 1f;
        var exMul = 1f;

        // get currency
        var usedMask = Mask.UsedMask();
        if (usedMask != null)
        {
            moneyMul *= usedMask.CoinRate;
            exMul *= usedMask.ExpRate;

        }
        moneyMul *= DataPoint.CurrentCoinPlus;

        long getmoney = (long)(Map.CurrentMap.ClampedCurrentStage.RewardCoin * moneyMul);

        GameManager.Instance.Coin += getmoney;
        GameManager.Instance.CurrentExp += (long)(Map.CurrentMap.ClampedCurrentStage.RewardExp * exMul);
        StartCoroutine(CoinCountUp(getmoney));
        // ClearCurrentStage's result decides the extra rewards. 깼던것 adds nothing more. 다음맵
        // replaces the title, hides both buttons and adds cash. 다음스테이지 runs the tutorial check and
        // adds cash. The cash is read after the clear, from whatever stage ClampedCurrentStage
        // then points to.
        switch (Map.ClearCurrentStage())
        {
            case NextAction.깼던것:
                break;
            case NextAction.다음맵:
                uiClearStoryTitle.text = $"{Map.CurrentMap.Name} {LocalizeManager.instance.GetString(79)}";
                uiClearStoryBtnBack.SetActive(false);

                uiClearStoryBtnCharactor.SetActive(false);
                GameManager.Instance.RemainCash += Map.CurrentMap.ClampedCurrentStage.RewardCash;
                uiClearStoryGetCashText.text = Map.CurrentMap.ClampedCurrentStage.RewardCash.ToString();
                // Map.CurrentMap is read after the clear, so the index passed is the map current
                // at that point, plus one.
                GooglePlayManager.Instance.PostLevelAchievement(1 + Map.CurrentMap.Index);
                break;
            case NextAction.다음스테이지:
                GameManager.Instance.TutorialCheck();
                GameManager.Instance.RemainCash += Map.CurrentMap.ClampedCurrentStage.RewardCash;
                uiClearStoryGetCashText.text = Map.CurrentMap.ClampedCurrentStage.RewardCash.ToString();
                GooglePlayManager.Instance.PostLeaderboard(0, Map.TotalStageProgress);

                break;
        }


        // The save starts only after every coin, exp and cash change above has been applied.
        GameManager.Instance.StartSaveStageClear();


    }

    public void NormalAttackEnd()
    {
        if (isReady)
        {
            return;
        }
        CharacterAnimator.SetBool("keydown", false);
    }


    /// <summary>
    /// Unlike StoryClear, this has no isReady check. The title is string 90, a space, the challenge
    /// level, then string 92.
    /// </summary>
    public void ChallengeFail()
    {
        MainEnd();

        GameManager.Instance.audioCancel.Play();
        uiFailChallengeTitle.text = LocalizeManager.instance.GetString(90) + " " + LevelRecord.CurrentChallengeLevel + LocalizeManager.instance.GetString(92);
        uiFailChallenge.SetActive(true);

    }


    /// <summary>
    /// Setting timeScale to 0 also stops the WaitForSeconds coroutines here. Nothing in this class
    /// sets it back.
    /// </summary>
    public void OnClickPause()
    {
        Time.timeScale = 0;
        uiBackMenu.SetActive(true);

    }


    /// <summary>
    /// The integer Random.Range excludes 6, so each of the six cases has the same chance. If the
    /// chosen skill's Level is -1, the call does nothing and does not pick again.
    /// </summary>
    public void GamegiAction()
    {
        var r = Random.Range(0, 6);

        switch (r)
        {
            case 0:
                if (Skill.GetByCode("skyfall").Level != -1)
                    BoomStart();
                break;
            case 1:
                if (Skill.GetByCode("poisoncloud").Level != -1)
                    poisonCloud.StartPoisionCloud();
                break;
            case 2:
                if (Skill.GetByCode("deathmark").Level != -1)
                    DeathMark_Gamegi();
                break;
            case 3:
                if (Skill.GetByCode("rift").Level != -1)
                    skillRift.Play("rift");
                break;
            case 4:
                if (Skill.GetByCode("tornado").Level != -1)
                    tornadoStart_Gamegi();
                break;
            case 5:
                if (Skill.GetByCode("blackhole").Level != -1)
                {
                    // The old blackhole coroutine is stopped first so that two runs never overlap.
                    if (blackholeRoutine != null)
                        StopCoroutine(blackholeRoutine);
                    blackholeRoutine = StartCoroutine(IBlackhole());
                    blackhole.SetActive(true);
                }
                break;

        }
    }

    /// <summary>
    /// SkillWaitStart and SkillWaitEnd only toggle isSKillWait.
    /// </summary>
    public void SkillWaitStart()
    {
        isSKillWait = true;
    }
    public void SkillWaitEnd()
    {
        isSKillWait = false;
    }


    /// <summary>
    /// Loops until the coroutine is stopped. Every 0.5 to 0.6 scaled seconds it spawns a copy of
    /// boom at world y 0, with x between the viewport's 0.25 and 0.8 widths.
    /// </summary>
    private IEnumerator IGenBoom()
    {


        while (true)
        {
            float rt = Random.Range(0.5f, 0.6f);
            yield return new WaitForSeconds(rt);
            var c = Instantiate(boom);
            c.transform.position = new Vector2(Random.Range(Camera.main.ViewportToWorldPoint(Vector3.one * 0.25f).x, Camera.main.ViewportToWorldPoint(Vector3.one * 0.8f).x), 0);
            c.GetComponent<Attack>().speed = Random.Range(25, -1);
            c.SetActive(true);
        }
    }

    /// <summary>
    /// IsFiring stays true for 2 scaled seconds after this starts.
    /// </summary>
    private IEnumerator IFirewalkEnd()
    {
        IsFiring = true;
        yield return new WaitForSeconds(2.0f);
        IsFiring = false;
    }

    /// <summary>
    /// The combined last-map and last-stage test must come first, or the plain last-stage branch
    /// would catch it and pass -1 instead of Map.TotalMaps. Otherwise the stage index moves forward
    /// one and the story restarts.
    /// </summary>
    public void OnClickNextGameStory()
    {
        if (Map.IsLastMap && Map.IsLastStageOfCurrentMap)
            GameManager.Instance.StartCartoon(Map.TotalMaps);
        else if (Map.IsLastStageOfCurrentMap)
            GameManager.Instance.StartCartoon(-1);
        else
        {
            Map.CurrentMap.CurrentStageIndex++;
            GameManager.Instance.StartStory();
        }
    }
}
