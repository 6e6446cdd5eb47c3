/*
 * Startup, tutorial and save logic for the game-wide GameManager singleton. Awake keeps the first
 * instance alive across scene loads, then sets up ads, sprite sheets and audio volume before
 * starting the loader; any later copy is destroyed. Player progress is written to PlayerPrefs by
 * SaveLocalData_ALL, which both save entry points call. The currency setters check the value and
 * then restart a coroutine instead of storing the number themselves. Tutorial steps advance by
 * index, and the show-once flags live in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour {
	public bool isLoading = true;
	private long lastCoinStep = -1;
	private int lastCashStep = -1;
	private int previousDisplayedTrolltoken = -1;

	/* instance method */

	public void TutorialGetSkillNext(int i)
	{
		// Each index from 0 to 5 is one step of the tutorial, and any other value does nothing.
		if(i==0)
		{
			tutorialGetSkill.GetComponent<Animator>().SetBool("0",true);
		}
		else if(i==1)
		{
			// The panel switch still works after the scene load because this object persists
			// through DontDestroyOnLoad.
			SceneManager.LoadScene("Skill");
			tutorialGetSkill.SetActive(false);
			tutorialUpgradeSkill.SetActive(true);
		}
		else if(i==2)
		{
			SkillManager.Instance.OpenInfo();
			tutorialUpgradeSkill.SetActive(false);
		}
		else if(i==3)
		{
			tutorialMenuHelp.SetActive(false);
			StartCartoon(0);
		}
		else if(i==4)
		{
			tutorialMainHelp.SetActive(false);
			TimeattackManager.Instance.GameStart();
		}
		else if(i==5)
		{
			PointManager.Current.ButAndUpgrade(1);
			tutorialUpgradePoint.SetActive(false);
			tutorialGetPoint.GetComponent<Animator>().SetBool("0",true);
		}
	}

	public void StartSavePointData()
	{
		SaveLocalData_ALL();
	}
	public float ExpRate(int Level)
	{
		// At the last table index there is no next threshold to divide by, so the level counts as
		// full.
		if(Level == expTable.Length-1)
		{
			return 1.0f;
		}
		// This is the progress between this level's threshold and the next one, for example table
		// values 100 and 200 with CurrentExp 150 give 0.5.
		return (CurrentExp - expTable[Level])/(float)(expTable[Level+1]-expTable[Level]);
	}
	public string Token{
		get{
			return PlayerPrefs.GetString("TOKEN",string.Empty);
		}
		set{
			PlayerPrefs.SetString("TOKEN",value);
		}
	}

	public int RemainTrollToken{
		get{
			return PlayerPrefs.GetInt("REMAIN_TROLLTOKEN",0);
		}
		set{
			// An invalid value returns early, so the running update coroutine is left untouched.
			if(!CheckVaildTrollToken(value))
			{ 
				return;
			}
			// Stopping the previous routine keeps only one update coroutine running at a time.
			if(trollTokenCoroutine != null)
			{
				StopCoroutine(trollTokenCoroutine);
			}
			trollTokenCoroutine = StartCoroutine(IeTrollTokenUpdate());
		}
	}

	public void TutorialCheckInMenuScene()
	{
		// The menu help shows only on the first map and first stage, and its flag is set right
		// away so it never shows again.
		if(PlayerPrefs.GetInt("TUITORIAL_MENU_HELP",0)==0 && Map.ChallengeableMap.Index==0 && Map.CurrentMap.CurrentStage.Index==0)
		{
			tutorialMenuHelp.SetActive(true);
			PlayerPrefs.SetInt("TUITORIAL_MENU_HELP",1);
		}
	}
	public bool TutorialCheckInMainScene()
	{
		if(PlayerPrefs.GetInt("TUITORIAL_MAIN_",0)==0 && Map.ChallengeableMap.Index==0 && Map.CurrentMap.CurrentStage.Index==0)
		{
			tutorialMainHelp.SetActive(true);
			PlayerPrefs.SetInt("TUITORIAL_MAIN_",1);
			// The true result tells the caller that the help panel opened.
			return true;
		}
		return false;
	}
	[System.Serializable]
	private class JsonSaveStageClear
	{
		/// <summary>
		/// A value of -1 matches the "no rank" default that ChallengeRank reads.
		/// </summary>
		public int challenge_rank = -1;
		public int story_rank = -1;
	}

	public void Alert(string msg)
	{
		_alertMsg.text = msg;
		_alert.SetActive(true);
	}
	public void AlertEnd()
	{
	}
	public void NetworkError()
	{
		StartCoroutine(IeNetworkError());
	}
	public void AlertNetworkError()
	{
	}

	[System.Serializable]
	private class JsonCoupon
	{
		public int coin;
		public int cash;
		public int point;
		public string error_msg = string.Empty;
	}
	private void Init()
	{
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
		boxSprites = Resources.LoadAll<Sprite>("Sprite/box");
		middleboxSprites = Resources.LoadAll<Sprite>("Sprite/middlebox");
		bigboxSprites = Resources.LoadAll<Sprite>("Sprite/bigbox");
		blackboxSprites = Resources.LoadAll<Sprite>("Sprite/blackbox");
		ballboxSprites = Resources.LoadAll<Sprite>("Sprite/ballbox");
		genboxSprites = Resources.LoadAll<Sprite>("Sprite/genbox");
		doorboxSprites = Resources.LoadAll<Sprite>("Sprite/doorbox");
		maskboxSprites = Resources.LoadAll<Sprite>("Sprite/maskbox");
		number1Sprites = Resources.LoadAll<Sprite>("Sprite/bitmapfont2");
		number2Sprites = Resources.LoadAll<Sprite>("Sprite/bitmapfont3");

		// AudioListener.volume mutes or unmutes all game audio at once.
		if(SoundOn)
		{
			AudioListener.volume = 1;
		}
		else
		{
			AudioListener.volume = 0;
		}
		VibrateOn = false;
		isInit = true;
	}
	private void Awake()
	{
		// Only the first GameManager becomes the instance and loads resources.
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
			Init();
			loadingManager.StartLoading();
		}
		else
		{
			// DestroyImmediate removes the duplicate in the same frame, so it never runs Init.
			DestroyImmediate(this.gameObject);
		}
	}
	public void SaveLocalData_ALL()
	{
		PlayerPrefs.SetString("SKILL_DATA", Skill.SaveData());
		PlayerPrefs.SetString("USE_SKILL", Skill.UsedSaveData());
		PlayerPrefs.SetString("CHALLENGE_STAGES", Map.SaveChallengeableMapStages());
		PlayerPrefs.SetInt("CHALLENGEABLE_MAP_INDEX", Map.ChallengeableMap.Index);
		PlayerPrefs.SetInt("CURRENT_MAP_INDEX", Map.CurrentMap.Index);
		PlayerPrefs.SetInt("CURRENT_STAGE_INDEX",Map.CurrentMap.CurrentStageIndex);
		PlayerPrefs.SetInt("STORY_SCORE",Map.TotalStageProgress);
		PlayerPrefs.SetString("OBTAIN_MASK", Mask.Summary);
		PlayerPrefs.SetInt("OBTAIN_MASK_USE_INDEX", Mask.UsedIndex);
		PlayerPrefs.SetString("OBTAIN_PET_DATA", Pet.SaveData);
		PlayerPrefs.SetInt("OBTAIN_PET_USE_INDEX", Pet.UsedIndex);
		PlayerPrefs.SetString("OBTAIN_BOX", ChallengeBox.SlotSummary);

	}
	public void StartSaveStageClear()
	{
		SaveLocalData_ALL();
	}
	public void StartChallenge()
	{
		SceneManager.LoadScene("MainChallenge");

	}

	public void BgmNormal()
	{
		Instance.bgmBattle.Stop();
		// This check keeps the normal music from restarting from its beginning.
		if(!Instance.bgmNormal.isPlaying)
		{
			Instance.bgmNormal.Play();
		}
	}

	public int ChallengeRank{
		get{
			return PlayerPrefs.GetInt("CHALLENGE_RANK",-1);
		}
		set{
			PlayerPrefs.SetInt("CHALLENGE_RANK", value);
		}
	}
	public int RemainCash{
		get{
			return PlayerPrefs.GetInt("REMAIN_CASH",0);
		}
		set{
			// An invalid amount stores -99999 in place of the value, and the update coroutine is
			// restarted in either case.
			if(!CheckVaildCash(value))
			{
				PlayerPrefs.SetInt("REMAIN_CASH",-99999);
			}
			if(cashRoutine != null)
			{
				StopCoroutine(cashRoutine);
			}
			cashRoutine = StartCoroutine(IeCashUpdate());
		}
	}
}
