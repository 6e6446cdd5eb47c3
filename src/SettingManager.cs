/*
 * Runs a settings screen whose buttons all call OnClick with an index, which flips the sound and
 * vibration flags on GameManager.Instance, opens outside pages, shows dialogs or grants a one-time
 * reward. Start matches the sound and vibrate buttons and the audio volume to the stored flags.
 * Wiping data takes two steps: DataInitialize shows a random number, and DataInitializeOkBtn
 * deletes all PlayerPrefs and quits only if rightText matches it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingManager : MonoBehaviour {

    [SerializeField] Sprite soundOn;
    [SerializeField] Sprite soundOff;
    [SerializeField] Sprite vibrateOn;
    [SerializeField] Sprite vibrateOff;
    [SerializeField] Image btnVibrate;
    [SerializeField] Image btnSound;
    [SerializeField] GameObject alertObj;
    [SerializeField] GameObject alertObjBackUp;

    [SerializeField] Text leftText;
    [SerializeField] Text rightText;

    /// <summary>
    /// Confirmation code for the wipe, from 10000 to 99999 because Range's integer maximum is
    /// exclusive.
    /// </summary>
    int randomNum;
    

    void Start ()
    {
        ToggleSoundUi();
        ToggleVibrateUi();
	}

    // if Esc key down, return menu
    protected void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
    }

    /// <summary>
    /// Each button passes its index here. The click sound plays for every index, and any unmatched
    /// index only plays that sound.
    /// </summary>
    public void OnClick(int index)
    {
        GameManager.Instance.audioClick.Play();

        switch (index)
        {
            case 0:
                // The flag is flipped first so ToggleSoundUi reads the new value when it sets the
                // volume and sprite.
                GameManager.Instance.SoundOn = !GameManager.Instance.SoundOn;
                ToggleSoundUi();
                break;
            case 1:
                // OpenLeaderboard
                GooglePlayManager.Instance.ShowLeaderboard();
                break;
            case 2:
                // OpenAchievement
                GooglePlayManager.Instance.ShowAchievements();
                break;
            case 3:
                Application.OpenURL("market://details?id=com.example.wallbreaker");
                break;
            case 4:
                // OpenFacebook
                Application.OpenURL("http://www.facebook.com/samplestudio/");
                break;
            case 5:
                // OpenNaverCafe
                Application.OpenURL("http://cafe.naver.com/samplestudio/");
                break;
            case 6:
                GameManager.Instance.VibrateOn = !GameManager.Instance.VibrateOn;
                ToggleVibrateUi();
                break;
            case 7:
                DataInitialize();
                break;
            case 8:
                alertObjBackUp.SetActive(true);
                break;
            case 9:
                // The stored flag limits this reward to once per save data, but a wipe through
                // DataInitializeOkBtn deletes it, so the reward can be claimed again afterwards.
                if (PlayerPrefs.GetInt("alreadyRewarded", 0) == 0)
                {
                    GameManager.Instance.Alert("다이아 + 1,000, 코인 + 10,000,000");
                    GameManager.Instance.RemainCash += 1000;
                    GameManager.Instance.Coin += 10000000;
                    PlayerPrefs.SetInt("alreadyRewarded", 1);
                }
                else
                {
                    GameManager.Instance.Alert("이미 보상이 지급되었습니다.");
                }
                break;
            default:
                break;
        }
    }

    void ToggleSoundUi()
    {
        if(GameManager.Instance.SoundOn)
        {
            // Muting is global through AudioListener.volume, set to either 1 or 0, not per audio
            // source.
            AudioListener.volume = 1;
            btnSound.sprite = soundOn;
        }
        else
        {
            AudioListener.volume = 0;
            btnSound.sprite = soundOff;
        }
    }

    void ToggleVibrateUi()
    {
        if (GameManager.Instance.VibrateOn)
        {
            btnVibrate.sprite = vibrateOn;
        }
        else
        {
            btnVibrate.sprite = vibrateOff;
        }
    }

    void DataInitialize()
    {
        // For example, 48213 is shown in leftText, and the user must type exactly that into
        // rightText.
        randomNum = UnityEngine.Random.Range(10000, 100000);

        leftText.text = randomNum.ToString();
        alertObj.SetActive(true);
    }

    public void DataInitializeOkBtn()
    {
        // This is an exact string match, so extra spaces make it fail, and the dialog just closes.
        if (leftText.text.Equals(rightText.text))
        {
            PlayerPrefs.DeleteAll();

            // Save writes the deletion to disk before the app quits.
            PlayerPrefs.Save();

            Application.Quit();
        }
        else
        {
            alertObj.SetActive(false);
        }    
    }

    public void Backup()
    {
        // Save writes the HasOldData value to disk before the app quits.
        PlayerPrefs.SetString("HasOldData", "NONE");

        PlayerPrefs.Save();

        Application.Quit();
    }
}
