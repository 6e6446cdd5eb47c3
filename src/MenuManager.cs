/*
 * Runs the main menu scene. The first instance becomes the static singleton and, in Awake, fills
 * the challenge lock, rank texts and mask icon from GameManager and Map state, then calls the base
 * Init and moves to index 0. Arrow buttons step the current index by one through Go. Challenge and
 * map buttons check Map's unlock state: when locked they show a localized alert and play an alert
 * sound, otherwise they load a scene. Each frame Update opens the exit alert on Escape and sets
 * arrow visibility before calling the base Update.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : SwiperManagerBase {
    /// <summary>
    /// Set only by the first Awake; any later instance skips all of Awake's setup.
    /// </summary>
    private static MenuManager menuManager;
    [SerializeField] private Image EscapeLock;
    [SerializeField] private Text ChallengeRankTextUi;
    [SerializeField] private Image maskIcon;
    [SerializeField] private Text StoryRankTextUi;
    [SerializeField] private GameObject exitAlert;
    [SerializeField] private Button btnRight;
    [SerializeField] private Button btnLeft;

    public static MenuManager Instance
    {
        get { return menuManager; }
    }

    public void GoRight()
    {
        Go(currentIndex + 1);
    }

    public void GoLeft()
    {
        Go(currentIndex - 1);
    }

    public void GoChallenge()
    {
        if (!Map.CanChallengeMap)
        {
            GameManager.Instance.audioAlert.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(203));
        }
        else
        {
            GameManager.Instance.audioClick.Play();
            SceneManager.LoadScene("Challenge");
        }
    }

    public void GoMap(int mapNum)
    {
        // ChallengeableMap.Index is the highest map number allowed: with Index 3, GoMap(3) loads
        // "Stage" but GoMap(4) shows alert 204.
        if (Map.ChallengeableMap.Index < mapNum)
        {
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(204));
            GameManager.Instance.audioAlert.Play();
            return;
        }
        // Set before LoadScene so the Stage scene reads the chosen map.
        Map.SetCurrentMap(mapNum);
        SceneManager.LoadScene("Stage");
    }

    public void Exit()
    {
        Application.Quit();
    }

    protected void Awake()
    {
        if (menuManager == null)
        {
            menuManager = this;

            // Screen x of viewport point one third across, so a 1920-pixel-wide screen gives 640.
            space = Camera.main.ViewportToScreenPoint(Vector3.one / 3f).x;

            items = GetComponentsInChildren<SwiperListBase>();

            if (!Map.CanChallengeMap)
            {
                EscapeLock.gameObject.SetActive(true);
            }
            else
            {
                EscapeLock.gameObject.SetActive(false);

                // -1 means no rank; otherwise "N0" groups digits by culture, so 12345 shows as
                // "12,345" followed by string 201.
                if (GameManager.Instance.ChallengeRank != -1)
                {
                    ChallengeRankTextUi.text = GameManager.Instance.ChallengeRank.ToString("N0") + " " + LocalizeManager.instance.GetString(201);
                }
                else
                {
                    ChallengeRankTextUi.text = string.Empty;
                }
            }

            if (GameManager.Instance.StoryRank != -1)
            {
                StoryRankTextUi.text = GameManager.Instance.StoryRank.ToString("N0") + " " + LocalizeManager.instance.GetString(201);
            }
            else
            {
                StoryRankTextUi.text = string.Empty;
            }

            PaddingLeft = 0;
            PaddingRight = 0;
            HiddenTailCount = 2;

            Mask item = Mask.UsedMask();
            if (item != null)
            {
                maskIcon.sprite = item.Definition.Icon;
            }

            GameManager.Instance.UiUpdateMask();

            Init();
            Go(0);
            GameManager.Instance.TutorialCheckInMenuScene();
        }
    }

    void Start()
    {
        GameManager.Instance.BgmNormal();
    }

    protected override void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            exitAlert.SetActive(true);
        }

        // Each branch touches only the buttons it names: at index 0 only the left is hidden, and
        // at items.Length - 3 (2 with five items) only the right.
        if (currentIndex == 0)
        {
            btnLeft.gameObject.SetActive(false);
        }
        else if (currentIndex == items.Length - 3)
        {
            btnRight.gameObject.SetActive(false);
        }
        else
        {
            btnLeft.gameObject.SetActive(true);
            btnRight.gameObject.SetActive(true);
        }
        base.Update();
    }

    protected override void SwiperListInit(SwiperListBase _switchList, int index)
    {
        _switchList.Init(index);
    }
}
