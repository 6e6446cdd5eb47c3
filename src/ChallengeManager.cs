/*
 * Runs the challenge level picker: the first instance becomes the singleton, builds one swiper
 * entry per level up to the best reached, labels each with its number and jumps to the current
 * level. The Go button either shows a warning when no free slot exists or saves the selected index
 * and loads the challenge scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChallengeManager : SwiperManagerBase
{
    static ChallengeManager instance;
    public static ChallengeManager Instance
    {
        get { return instance; }
    }

    [SerializeField] GameObject warning;
    [SerializeField] Button btnGo;
    [SerializeField] Text btnGoText;
    [SerializeField] Text title;
    [SerializeField] Image background;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            // One slot per level from zero, so a best level of 3 gives four entries.
            items = new SwiperListBase[LevelRecord.BestChallengeLevel + 1];
            Init();
            Go(LevelRecord.CurrentChallengeLevel);

            // Clearing listeners first keeps the Go handler from being registered twice.
            btnGo.onClick.RemoveAllListeners();
            btnGo.onClick.AddListener(delegate ()
            {
                // A FreeSlotIndex of -1 shows the warning instead of starting.
                if (ChallengeBox.FreeSlotIndex == -1)
                    warning.SetActive(true);
                else
                    GameStart();
            });
            GameManager.Instance.BgmNormal();
        }

    }

    protected override void Update()
    {
        // Holding Escape loads the Menu scene before the base swiper update runs.
        if (Input.GetKey(KeyCode.Escape))
            SceneManager.LoadScene("Menu");
        base.Update();
    }
    protected override void Select(SwiperListBase pivot)
    {
    }
    protected override void SwiperListInit(SwiperListBase listChild, int num)
    {
        listChild.Init(num);
        listChild.GetComponent<Text>().text = num + "";
    }
    public void GameStart()
    {
        // The index being viewed becomes the saved current level before the scene loads.
        LevelRecord.CurrentChallengeLevel = currentIndex;
        SceneManager.LoadScene("MainChallenge");
    }
}
