/*
 * Runs the mask inventory screen on top of a swiper base class. Awake sizes the item array to the
 * owned count, sets the swipe spacing from the screen width and jumps to the last mask. Every
 * button handler acts on the mask at currentIndex: equip or release it, upgrade it for coins,
 * reroll its options for troll tokens, or remove or disassemble it. Each change is saved through
 * GameManager. Remove and disassemble reload the "Mask" scene so the list is rebuilt. UpdateInfo
 * fills and opens the info panel, and while that panel is open Update skips the base swiper input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MaskManager : SwiperManagerBase
{
    /// <summary>
    /// Set only by the first Awake; any later instance leaves it alone and skips all setup.
    /// </summary>
    static MaskManager _instance;
    [SerializeField] Button btnBuy;
    [SerializeField] Text btnBuyText;
    [SerializeField] Text btnBuyNeedCoinText;
    [SerializeField] Button btnUse;
    [SerializeField] Text btnUseText;
    [SerializeField] Button btnInfo;
    [SerializeField] Text hint;


    [SerializeField] GameObject InfoParent;
    [SerializeField] Button InfoBtnBuy;
    [SerializeField] Text InfoBtnBuyText;
    [SerializeField] Text InfoBtnBuyNeedCoinText;
    [SerializeField] Text InfoBtnChangeText;
    [SerializeField] Text InfoBtnChangeNeedTrollTokenText;
    [SerializeField] Text InfoBtnChangeNeedTrollTokenAlertText;
    [SerializeField] GameObject changeOptionConfirmAlert;

    [SerializeField] Text InfoLevelText;
    [SerializeField] Text InfoSkillData;
    [SerializeField] Image InfoLockMark;
    [SerializeField] Image InfoSkillIcon;
    [SerializeField] Text grade;

    [SerializeField] GameObject deleteConfirmAlert;

    [SerializeField] Text countText;
    [SerializeField] Image usedMask;

    /// <summary>
    /// Both tables are indexed by the mask's Grade, so grades must fall in 0..3; the same index
    /// gives the reroll cost here and the disassemble refund below.
    /// </summary>
    private int[] changeOptionNeedTrollTokens = { 5, 10, 25, 50 };
    private int[] changeOptionRewardTrollTokens = { 1, 2, 5, 10 };

    public static MaskManager Current { get { return _instance; } }

    public void OnClickRemoveConfirm()
    {
        Remove();
    }

    public void OnClickDisassembleConfirm()
    {
        Disassemble();
    }

    public void OnClickChangeOptionConfirm()
    {
        ChangeOption();
    }

    protected void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            // The array length is fixed when the scene loads, which is why removals reload the
            // scene instead of editing this array.
            items = new SwiperListBase[Mask.OwnedCount];
            Mask mask = Mask.UsedMask();
            countText.text = Mask.OwnedCount + " / " + Mask.MaxCount;
            if(Mask.OwnedCount == 0)
            {
                hint.gameObject.SetActive(true);
                btnBuy.gameObject.SetActive(false);
                btnInfo.gameObject.SetActive(false);
                btnUse.gameObject.SetActive(false);
            }

            // One swipe slot is a sixth of the screen width, and the paddings are half a slot on
            // each side; width 1080 gives space 180, PaddingLeft -90 and PaddingRight 90.
            space = Screen.width / 6f;
            PaddingLeft = (int)(-space * 0.5f);
            PaddingRight = (int)(space * 0.5f);
            Init();
            Go(Mask.OwnedCount - 1);
            if (mask != null)
            {
                usedMask.sprite = mask.Definition.Icon;
            }
        }
    }

    public void OnClickRemove()
    {
        deleteConfirmAlert.SetActive(true);
    }
    private void Remove()
    {
        // The save call comes after LoadScene, but Unity finishes the scene switch at the end of
        // the frame, so the save still runs in this call.
        Mask.RemoveAt(currentIndex);
        SceneManager.LoadScene("Mask");
        GameManager.Instance.SaveObtainMaskAndBox();
    }
    public void ChangeOptionBtn()
    {
        // This only opens the confirm dialog; tokens are spent in ChangeOption once the player
        // confirms. UpdateInfo runs in both branches, so the panel opens even when the player is
        // short of tokens.
        int needTrollToken = GetCurrentMaskNeedTrollToken();
        if (GameManager.Instance.RemainTrollToken < needTrollToken)
        {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(55));
        }
        else
        {
            changeOptionConfirmAlert.SetActive(true);
        }
        UpdateInfo();
    }
    private void ChangeOption()
    {
        GameManager.Instance.audioCoin.Play();
        // The cost is read before ChangeOptionAt, so the price uses the mask's level from before
        // the reroll.
        GameManager.Instance.RemainTrollToken -= GetCurrentMaskNeedTrollToken();
        Mask.ChangeOptionAt(currentIndex);
        // Only this swiper item is re-initialised to redraw the rerolled mask.
        items[currentIndex].Init(currentIndex);
        GameManager.Instance.SaveObtainMaskAndBox();
        changeOptionConfirmAlert.SetActive(false);
        UpdateInfo();
    }
    private void Disassemble()
    {
        // The refund is computed before RemoveAt so it uses the grade and level of the mask being
        // removed.
        GameManager.Instance.RemainTrollToken += GetCurrentMaskRewardTrollToken();
        Mask.RemoveAt(currentIndex);
        SceneManager.LoadScene("Mask");
        GameManager.Instance.SaveObtainMaskAndBox();
    }


    #region ChangeOption
    private int GetNeedTrollToken(int grade, int level)
    {
        // The cost rises 10% per level and is truncated by the int cast; grade 1 (10 tokens) at
        // level 5 gives 10 * 1.5 = 15. The result is clamped to 0..10000.
        return Mathf.Clamp((int)(changeOptionNeedTrollTokens[grade] * (1f + 0.1f * level)), 0, 10000);
    }

    private int GetRewardTrollToken(int grade, int level)
    {
        return Mathf.Clamp((int)(changeOptionRewardTrollTokens[grade] * (1f + 0.1f * level)), 0, 10000);
    }


    private int GetCurrentMaskNeedTrollToken()
    {
        int grade = Mask.Get(currentIndex).Grade;
        int level = Mask.Get(currentIndex).Definition.GetMaskLevel(Mask.Get(currentIndex).Potency, Mask.Get(currentIndex).UpgradeCount);

        return GetNeedTrollToken(grade, level);
    }

    private int GetCurrentMaskRewardTrollToken()
    {
        int grade = Mask.Get(currentIndex).Grade;
        int level = Mask.Get(currentIndex).Definition.GetMaskLevel(Mask.Get(currentIndex).Potency, Mask.Get(currentIndex).UpgradeCount);
        // This repeats the GetRewardTrollToken formula inline.
        return Mathf.Clamp((int)(changeOptionRewardTrollTokens[grade] * (1f + 0.1f * level)), 0, 10000);
    }
    #endregion
    public void GoUsed()
    {
        // UsedIndex is -1 when no mask is equipped.
        int used = Mask.UsedIndex;
        if (used != -1)
        {
            Go(used);
        }
    }

    protected override void SwiperListInit(SwiperListBase member, int order)
    {
        member.Init(order);
    }

    protected override void Select(SwiperListBase member)
    {
        btnUse.interactable = true;
        btnUseText.color = Color.black;
        // The use button label depends on whether this item is the equipped mask; the upgrade
        // price below is read from currentIndex, not from member.
        if (Mask.UsedIndex == member.Index)
        {
            btnUseText.text = LocalizeManager.instance.GetString(18);
        }
        else
        {
            btnUseText.text = LocalizeManager.instance.GetString(15);
        }
        btnBuyText.text = LocalizeManager.instance.GetString(17);
        btnBuyNeedCoinText.text = Mask.Get(currentIndex).UpgradePrice.ToString("N0");
    }

    protected override void Update()
    {
        // Escape returns to the menu even while the info panel is open, because that check comes
        // after this one.
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
        if (InfoParent.activeInHierarchy)
        {
            return;
        }
        base.Update();
    }

    private void Start()
    {
        Init();
        GameManager.Instance.BgmNormal();
    }



    public void Use()
    {
        // Use works as a toggle. If mask 2 is equipped and current, it is only released. If the
        // current mask is 4, mask 2 is released and mask 4 is equipped.
        Mask used = Mask.UsedMask();
        int usedPosition = -1;
        if (used != null)
        {
            usedPosition = Mask.UsedIndex;
            Mask.Release();
            GameManager.Instance.audioRelease.Play();
            items[usedPosition].Init(usedPosition);
            // This sprite is shown while nothing is equipped.
            usedMask.sprite = LevelEntry.FirstSprite;
        }
        if (usedPosition != currentIndex)
        {
            Mask.Use(currentIndex);
            usedMask.sprite = Mask.UsedMask().Definition.Icon;
            GameManager.Instance.audioUse.Play();
        }
        // The button label and the item are refreshed after the equip state changes.
        Select(items[currentIndex]);
        items[currentIndex].Init(currentIndex);
        GameManager.Instance.SaveObtainMaskAndBox();
        GameManager.Instance.UiUpdateMask();
    }

    public void ButAndUpgrade()
    {
        // The coin check runs before the level-20 cap check, so a player short of coins sees the
        // coin alert even at the cap.
        long needGold = Mask.Get(currentIndex).UpgradePrice;
        if (GameManager.Instance.Coin < needGold)
        {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(20));
        }
        else if (Mask.Get(currentIndex).UpgradeCount == 20)
        {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(21));
        }
        else
        {
            GameManager.Instance.audioCoin.Play();
            GameManager.Instance.Coin -= needGold;
            Mask.UpgradeAt(currentIndex);
            Select(items[currentIndex]);
            items[currentIndex].Init(currentIndex);
            GameManager.Instance.SaveObtainMaskAndBox();
        }
        UpdateInfo();
    }

    public void OpenInfo()
    {
        GameManager.Instance.audioClick.Play();
        UpdateInfo();
    }
    private void UpdateInfo()
    {
        Mask target = Mask.Get(currentIndex);
        InfoBtnBuyNeedCoinText.text = target.UpgradePrice.ToString("N0");

        InfoSkillIcon.sprite = target.Definition.Icon;
        InfoSkillData.text = target.Info();
        grade.text = target.GradeText();
        grade.color = target.GradeColor();


        InfoBtnBuyText.text = LocalizeManager.instance.GetString(17);
        // The label shows UpgradeCount, not the GetMaskLevel value that the token prices use.
        InfoLevelText.text = target.Definition.Name + " <size=36>Lv." + target.UpgradeCount + "</size>";

        InfoParent.SetActive(true);

        InfoBtnChangeText.text = LocalizeManager.instance.GetString(51);
        // The same cost goes to the panel button and to the confirm alert text.
        InfoBtnChangeNeedTrollTokenText.text = GetCurrentMaskNeedTrollToken().ToString();
        InfoBtnChangeNeedTrollTokenAlertText.text = GetCurrentMaskNeedTrollToken().ToString();
    }
}
