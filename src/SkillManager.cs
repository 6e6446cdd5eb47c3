/*
 * Runs a skill shop screen on top of a swiper list. Swiping selects a skill, and the buttons buy
 * or upgrade it, equip or unequip it in a slot, or buy another slot. Skill state is held in static
 * Skill members such as levels, UnlockLevel and the used slots, and coins are held in
 * GameManager.Instance. Each successful change plays a sound, saves with StartSaveSkillData and
 * refreshes the buttons, the slot grid or the info panel. Awake must run first, because it builds
 * the items array and the slot buttons that the other methods index into.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SkillManager : SwiperManagerBase {
    [SerializeField]
    private Button btnBuy;
    [SerializeField]
    private Text btnBuyText;
    [SerializeField]
    private Text btnBuyNeedCoinText;
    [SerializeField]
    private Button btnUse;
    [SerializeField]
    private Text btnUseText;
    [SerializeField]
    private Button usedSkillGrid;
    [SerializeField]
    private HorizontalLayoutGroup usedSkillGrids;
    [SerializeField]
    private GameObject LockOpen;
    [SerializeField]
    private Text LockOpenNeedMoney;
    [SerializeField]
    private GameObject InfoParent;
    [SerializeField]
    private Button InfoBtnBuy;
    [SerializeField]
    private Text InfoBtnBuyText;
    [SerializeField]
    private Text InfoBtnBuyNeedCoinText;
    [SerializeField]
    private Text InfoLevelText;
    [SerializeField]
    private Text InfoSkillText;
    [SerializeField]
    private Text InfoSkillData;
    [SerializeField]
    private Image InfoLockMark;
    [SerializeField]
    private Image InfoSkillIcon;

    /// <summary>
    /// Set by Select and read by Use and UpdateInfo, so a skill must be selected before either of
    /// them runs.
    /// </summary>
    private Skill selectedSkill;
    private Button[] usedSkillButtons;
    /// <summary>
    /// The first SkillManager to wake claims this, and any later instance skips the whole Awake
    /// body.
    /// </summary>
    private static SkillManager instance;

    override protected void Update() {
        // Escape is checked before the info panel check, so it returns to Menu even while the
        // panel is open.
        if (Input.GetKey(KeyCode.Escape)) {
            SceneManager.LoadScene("Menu");
        }
        // While the info panel is shown, the base swiper update is skipped so swipes cannot change
        // the selection behind it.
        if (InfoParent.activeInHierarchy) {
            return;
        }
        base.Update();
    }

    public SkillManager() {
    }

    void Awake() {
        if (instance == null) {
            instance = this;
            items = new SwiperListBase[Skill.SkillCount];
            // For example, a width of 1200 gives space 200 with padding -100 on the left and 100
            // on the right.
            space = Screen.width / 6f;
            PaddingLeft = -(int)(space * 0.5f);
            PaddingRight = (int)(space * 0.5f);
            Init();
            Go(0);
            // Every slot button starts out opening the slot purchase popup, and UnlockGrid removes
            // that listener from unlocked slots.
            usedSkillButtons = new Button[GameStorageKeys.SkillSlotLimit];
            for (int i = 0; i < GameStorageKeys.SkillSlotLimit; i++) {
                usedSkillButtons[i] = Instantiate<Button>(usedSkillGrid, usedSkillGrids.transform);
                usedSkillButtons[i].onClick.AddListener(ShowLockOpen);
            }
            UpdateGrid();
            GameManager.Instance.BgmNormal();
        }
    }

    void UpdateGrid() {
        for (int i = 0; i < GameStorageKeys.SkillSlotLimit; i++) {
            // The Animator stays on only for locked slots; with UnlockLevel 2 and a limit of 4,
            // slots 2 and 3 animate.
            if (i < Skill.UnlockLevel) {
                usedSkillButtons[i].GetComponent<Animator>().enabled = false;
            } else {
                usedSkillButtons[i].GetComponent<Animator>().enabled = true;
            }
        }
        for (int i = 0; i < Skill.UnlockLevel; i++) {
            UnlockGrid(i);
        }


        for (int i = 0; i < Skill.UnlockLevel; i++) {
            Skill skill = Skill.UsedSkillAt(i);

            // An occupied slot swipes to its skill when tapped, while an empty unlocked slot has
            // no listener and does nothing.
            if (skill != null) {
                // Go takes a swiper position, so this relies on Id matching the skill's index in
                // GetAt.
                int position = skill.Id;
                Image[] plusImages = usedSkillButtons[i].GetComponentsInChildren<Image>();
                // Index 0 is the button's own Image, because GetComponentsInChildren includes the
                // component itself, so index 1 is the icon child.
                plusImages[1].sprite = skill.Icon;
                usedSkillButtons[i].onClick.RemoveAllListeners();
                usedSkillButtons[i].onClick.AddListener(() => {
                    Go(position);
                });
            }
            else {
                usedSkillButtons[i].onClick.RemoveAllListeners();
                Image[] plusImages = usedSkillButtons[i].GetComponentsInChildren<Image>();
                plusImages[1].sprite = null;
            }
        }
    }

    public void ButAndUpgrade() {
        long need = Skill.GetAt(currentIndex).NextCost;
        Debug.Log("need : " + need + ", coin : " + GameManager.Instance.Coin);
        // Coins are checked first, so a maxed skill the player cannot afford gets the coin alert.
        if (GameManager.Instance.Coin < need) {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(20));
        } else if (Skill.GetAt(currentIndex).Level + 1 >= Skill.GetAt(currentIndex).LevelCount) {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(21));
        } else {
            GameManager.Instance.audioCoin.Play();
            GameManager.Instance.Coin -= need;
            Skill.GetAt(currentIndex).Level++;
            Select(items[currentIndex]);
            items[currentIndex].Init(currentIndex);
            // A skill that is not yet equipped is equipped at once if a slot is free.
            if (Skill.GetAt(currentIndex).UsedPos() == -1 && Skill.FreeUsedSlot != -1) {
                Use();
            }
            GameManager.Instance.StartSaveSkillData();
        }
        // This runs whatever the outcome, and it also opens the info panel.
        UpdateInfo();
    }

    public static SkillManager Instance {
        get {
            return instance;
        }
    }

    public void OpenInfo() {
        GameManager.Instance.audioClick.Play();
        UpdateInfo();
    }

    private void UpdateInfo() {
        InfoBtnBuyNeedCoinText.text = selectedSkill.NextCost.ToString("N0");
        InfoSkillIcon.sprite = selectedSkill.Icon;
        InfoSkillData.text = selectedSkill.Tooltip;
        InfoSkillText.text = selectedSkill.Description;
        // Level -1 marks a skill that is not owned, shown with its bare name and the lock mark.
        if (selectedSkill.Level == -1) {
            InfoBtnBuyText.text = LocalizeManager.instance.GetString(13);
            InfoLevelText.text = selectedSkill.Name;
            ((Component)InfoLockMark).gameObject.SetActive(true);
        } else {
            InfoBtnBuyText.text = LocalizeManager.instance.GetString(17);
            InfoLevelText.text = selectedSkill.Name + " Lv." + selectedSkill.Level;
            ((Component)InfoLockMark).gameObject.SetActive(false);
        }
        InfoParent.SetActive(true);
    }

    override protected void SwiperListInit(SwiperListBase target, int position) {
        target.Init(position);
    }

    public void Use() {
        // Toggles the skill: an equipped skill is released, otherwise it takes a free slot, and
        // FreeUsedSlot of -1 means no slot is free.
        if (selectedSkill.UsedPos() != -1) {
            selectedSkill.Release();
            GameManager.Instance.audioRelease.Play();
            GameManager.Instance.StartSaveSkillData();
        } else if (Skill.FreeUsedSlot >= 0) {
            selectedSkill.Use();
            GameManager.Instance.audioUse.Play();
            GameManager.Instance.StartSaveSkillData();
        } else {
            GameManager.Instance.audioAlert.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(19));
        }
        // The grid and buttons refresh even after the alert branch.
        UpdateGrid();
        Select(items[currentIndex]);
        items[currentIndex].Init(currentIndex);
    }

    override protected void Select(SwiperListBase target) {
        selectedSkill = Skill.GetAt(target.Index);
        // Skills that are not owned cannot be equipped, so the use button is disabled.
        if (selectedSkill.Level == -1) {
            btnUse.interactable = false;
            btnUseText.color = Color.gray;
            btnBuyText.text = LocalizeManager.instance.GetString(16);
        } else {
            btnBuyText.text = LocalizeManager.instance.GetString(17);
            btnUseText.color = Color.black;
            btnUse.interactable = true;
        }
        btnUseText.text = LocalizeManager.instance.GetString(15);
        if (selectedSkill.UsedPos() != -1) {
            btnUseText.text = LocalizeManager.instance.GetString(18);
        }
        btnBuyNeedCoinText.text = selectedSkill.NextCost.ToString("N0");
    }

    void ShowLockOpen() {
        LockOpen.SetActive(true);
        // The price shown here is read when the popup opens, and LockOpenBuy reads CurrentSlotCost
        // again when buying.
        LockOpenNeedMoney.text = Skill.CurrentSlotCost.ToString("N0");
    }

    void UnlockGrid(int index) {
        // includeInactive finds the lock overlay at index 2 even when hidden, and removing the
        // listeners drops the popup opener.
        Image[] childImages = usedSkillButtons[index].GetComponentsInChildren<Image>(true);
        usedSkillButtons[index].onClick.RemoveAllListeners();
        childImages[2].gameObject.SetActive(false);
    }

    public void LockOpenBuy() {
        int num = Skill.CurrentSlotCost;
        if (GameManager.Instance.Coin < num) {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(20));
            LockOpen.SetActive(false);
        } else {
            GameManager.Instance.audioClick.Play();
            GameManager.Instance.Coin -= num;
            // Raising UnlockLevel opens the next slot, and UpdateGrid then clears its lock and
            // animation.
            Skill.UnlockLevel++;
            LockOpen.SetActive(false);
            UpdateGrid();
            GameManager.Instance.StartSaveSkillData();
        }
    }
}
