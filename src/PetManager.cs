/*
 * Drives a Unity screen for browsing owned pets in a swiper, where the player equips one, upgrades
 * it or rerolls its option for troll tokens, or removes or disassembles it. Awake registers the
 * single instance, sizes the item array to Pet.Count and scrolls to the last pet; the base class
 * tracks the selection in currentIndex. Each change to a pet re-inits that pet's swiper item,
 * saves through GameManager.SaveLocalData and redraws the info panel. Removal and disassembly
 * reload the "Pet" scene instead, so the list is rebuilt from the new count. Destructive actions
 * open an alert first and run only from the matching OnClick...Confirm handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PetManager : SwiperManagerBase
{
    [SerializeField] GameObject InfoParent;
    [SerializeField] Button btnInfo;
    [SerializeField] Button btnUse;
    [SerializeField] Text btnUseText;
    [SerializeField] Text countText;
    [SerializeField] Image usedPet;
    [SerializeField] GameObject deleteConfirmAlert;
    [SerializeField] Text InfoLevelText;
    [SerializeField] Image InfoSkillIcon;
    [SerializeField] Text InfoSkillData;
    [SerializeField] Text grade;
    [SerializeField] Text InfoBtnBuyNeedCoinText;
    [SerializeField] Text InfoBtnBuyText;
    [SerializeField] GameObject changeOptionConfirmAlert;
    static PetManager instance;
    /// <summary>
    /// Base token prices, indexed by pet grade 0 to 3; the reward table below uses the same
    /// indexing.
    /// </summary>
    int[] needTrollTokens = {5, 10, 25, 50};
    int[] rewardTrollTokens = { 1, 2, 5, 10 };

    public static PetManager Instance
    {
        get
        {
            return instance;
        }
    }

    public void OpenInfo()
    {
        GameManager.Instance.audioClick.Play();
        UpdateInfo();
    }

    /// Remove
    public void OnClickRemove()
    {
        deleteConfirmAlert.SetActive(true);
    }

    /// <summary>
    /// Reached only through OnClickChangeOptionConfirm, after ChangeOptionBtn has checked the
    /// balance; the price is read before ChangeOptionAt, so it is the price shown in the confirm
    /// alert.
    /// </summary>
    private void ChangeOption()
    {
        GameManager.Instance.audioCoin.Play();
        GameManager.Instance.RemainTrollToken -= GetCurrentPetNeedTrollToken();

        Pet.ChangeOptionAt(currentIndex);
        items[currentIndex].Init(currentIndex);
        GameManager.Instance.SaveLocalData();
        changeOptionConfirmAlert.SetActive(false);
        UpdateInfo();
    }

    void UpdateInfo()
    {
        Pet pet = Pet.Get(currentIndex);

        // The cost is recomputed on every refresh because it depends on the pet's current level.
        InfoBtnBuyNeedCoinText.text = GetCurrentPetNeedTrollToken().ToString("N0");
        InfoSkillIcon.sprite = pet.Record.Icon;
        InfoSkillData.text = pet.Info();
        grade.text = pet.GradeText();
        grade.color = pet.GradeColor();
        InfoBtnBuyText.text = LocalizeManager.instance.GetString(17);
        InfoLevelText.text = pet.Record.Name + " <size=36>" + "Lv." + pet.Level + "</size>";
        InfoParent.SetActive(true);
    }

    void Remove()
    {
        Pet.RemoveAt(currentIndex);
        // LoadScene takes effect on the next frame, so SaveLocalData below still runs within this
        // call.
        SceneManager.LoadScene("Pet");
        GameManager.Instance.SaveLocalData();
    }

    public void ButAndUpgrade()
    {
        int need = GetCurrentPetNeedTrollToken();
        // The token check comes before the level-40 cap, so a maxed pet with too few tokens shows
        // the token message. UpdateInfo runs on every branch to show the new price or the
        // unchanged one.
        if (GameManager.Instance.RemainTrollToken < need)
        {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(55));
        }
        else if(Pet.Get(currentIndex).Level == 40)
        {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(21));
        }
        else
        {
            GameManager.Instance.audioCoin.Play();
            GameManager.Instance.RemainTrollToken -= need;
            Pet.UpgradeAt(currentIndex);
            items[currentIndex].Init(currentIndex);
            GameManager.Instance.SaveLocalData();
        }
        UpdateInfo();
    }
    // ==========================================

    // Use
    public void Use()
    {
        // Acts as a toggle: any equipped pet is released first, and the tapped pet is equipped
        // only if it was not the one just released, so tapping the equipped pet just unequips it.
        Pet prevPet = Pet.UsedPet();
        int prevPetIndex = -1;
        if (prevPet != null)
        {
            prevPetIndex = Pet.UsedIndex;
            Pet.Release();
            GameManager.Instance.audioRelease.Play();
            items[prevPetIndex].Init(prevPetIndex);
            // The default icon stays in place when the tap only unequips.
            usedPet.sprite = PetData.DefaultIcon;
        }
        if (prevPetIndex != currentIndex)
        {
            Pet.Use(currentIndex);
            usedPet.sprite = Pet.UsedPet().Record.Icon;
            GameManager.Instance.audioUse.Play();
        }
        Select(items[currentIndex]);
        items[currentIndex].Init(currentIndex);
        GameManager.Instance.SaveLocalData();
    }
    // ==========================================

    // Disassemble
    private int GetRewardTrollToken(int petGrade, int petLevel)
    {
        return Mathf.Clamp((int)(rewardTrollTokens[petGrade] * (1f + 0.1f * petLevel)), 0, 10000);
    }

    void Disassemble()
    {
        // The reward is computed before RemoveAt, while currentIndex still points at the pet being
        // taken apart.
        GameManager.Instance.RemainTrollToken += GetCurrentPetRewardTrollToken();
        Pet.RemoveAt(currentIndex);
        SceneManager.LoadScene("Pet");
        GameManager.Instance.SaveLocalData();
    }
    // ==========================================

    protected override void SwiperListInit(SwiperListBase item, int _idx)
    {
        item.Init(_idx);
    }

    protected override void Select(SwiperListBase item)
    {
        btnUse.interactable = true;
        btnUseText.color = Color.black;
        // Text 18 labels the button for the equipped pet and text 15 for any other.
        if (Pet.UsedIndex == item.Index)
        {
            btnUseText.text = LocalizeManager.instance.GetString(18);
        }
        else
        {
            btnUseText.text = LocalizeManager.instance.GetString(15);
        }
    }

    private int GetNeedTrollToken(int petGrade, int petLevel)
    {
        // The base price grows by 10% per petLevel, and then compounds by 1.5 for each Level of
        // the pet at currentIndex, not the petLevel argument. For example, base 10 with petLevel 5
        // gives 15, and Level 2 turns it into 22, then 33, truncating at each step.
        int val = Mathf.Clamp((int)(needTrollTokens[petGrade] * (1f + 0.1f * petLevel)), 0, 10000);
        for (int i = 0; i < Pet.Get(currentIndex).Level; i++)
        {
            val = (int)(val * 1.5f);
        }
        return val;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // The array only gets its size here; the base Init is expected to fill it through
            // SwiperListInit.
            items = new SwiperListBase[Pet.Count];
            Pet pet = Pet.UsedPet();
            countText.text = Pet.Count + " / " + Pet.MaxPets;
            // With no pets there is nothing to inspect or equip, so both buttons are hidden.
            if (Pet.Count == 0)
            {
                btnInfo.gameObject.SetActive(false);
                btnUse.gameObject.SetActive(false);
            }
            // The spacing is a sixth of the screen width and each side pads by half of it; at
            // width 1080 that gives 180, -90 and 90.
            space = Screen.width / 6f;
            PaddingLeft = (int)(-space * 0.5f);
            PaddingRight = (int)(space * 0.5f);
            Init();
            // Starts on the newest pet, at index Count - 1.
            Go(Pet.Count - 1);
            if (pet != null)
            {
                usedPet.sprite = pet.Record.Icon;
            }
        }
    }

    public void ChangeOptionBtn()
    {
        int needTrollToken = GetCurrentPetNeedTrollToken();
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

    private int GetCurrentPetRewardTrollToken()
    {
        int petGrade = Pet.Get(currentIndex).Grade;
        // The level passed to the formulas comes from the record's GetPetLevel using both Power
        // and Level. For example, grade 3 (base 10) at level 5 yields 10 * 1.5 = 15 tokens.
        int petLevel = Pet.Get(currentIndex).Record.GetPetLevel(Pet.Get(currentIndex).Power, Pet.Get(currentIndex).Level);
        return Mathf.Clamp((int)(rewardTrollTokens[petGrade] * (1f + 0.1f * petLevel)), 0, 10000);
    }
    private int GetCurrentPetNeedTrollToken()
    {
        int petGrade = Pet.Get(currentIndex).Grade;
        int petLevel = Pet.Get(currentIndex).Record.GetPetLevel(Pet.Get(currentIndex).Power, Pet.Get(currentIndex).Level);
        return GetNeedTrollToken(petGrade, petLevel);
    }

    public void OnClickRemoveConfirm()
    {
        Remove();
    }

    public void GoUsed()
    {
        int idx = Pet.UsedIndex;
        // UsedIndex is -1 when no pet is equipped, and then the swiper does not move.
        if (idx != -1)
        {
            Go(idx);
        }
    }

    public void OnClickChangeOptionConfirm()
    {
        ChangeOption();
    }

    void Start()
    {
        Init();
        GameManager.Instance.BgmNormal();
    }

    public void OnClickDisassembleConfirm()
    {
        Disassemble();
    }

    protected override void Update()
    {
        // GetKey is true on every frame the key is held; the scene load takes effect next frame,
        // so base.Update still runs this frame.
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
        base.Update();
    }
}
