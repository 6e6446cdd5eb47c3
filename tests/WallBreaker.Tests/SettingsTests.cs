using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using WallBreaker.Example;
using GameServerStandIn;
using Xunit;

// Settings, coupons, saves to the server, languages, tutorials and the small screens.
public class SettingsTests : GameTest
{
	[Fact]
	public void SettingsToggleSoundAndVibrationAndOpenTheServicesAndLinks()
	{
		StartGame();
		Do("click BtnSetting", "wait 0.2", "click BtnSound", "click BtnVibrate");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("SOUND_ON"));
		Assert.Equal("soundOff", Active("BtnSound").GetComponent<Image>().sprite.name);
		Assert.True(GameManager.Instance.VibrateOn);
		Do("click BtnSound");
		Assert.Equal(1f, AudioListener.volume);

		Do("click BtnLeaderboard", "click BtnAchievements", "click BtnStore", "click BtnFacebook", "click BtnCafe");
		Assert.Equal(new[] { "leaderboard", "achievements" }, ((RecordingPlatform)Social.Active).ShownUIs);
		Assert.Equal(3, Application.OpenedUrls.Count);
		Assert.Null(Active("AndroidOnly"));
	}

	[Fact]
	public void TheDataResetNeedsItsCodeAndTheGiftIsGivenOnce()
	{
		StartGame();
		Do("click BtnSetting", "wait 0.2", "click RewardBtn");
		Assert.Equal(1000, GameManager.Instance.RemainCash);
		Assert.Equal(10000200, GameManager.Instance.Coin);
		Do("click AlertOk", "click RewardBtn");
		Assert.Equal("이미 보상이 지급되었습니다.", TextOf("_alertMsg"));
		Assert.Equal(1000, GameManager.Instance.RemainCash);
		// The gift button is gone on the next visit.
		Do("click AlertOk", "click BtnBack", "wait 0.2", "click BtnSetting", "wait 0.2");
		Assert.Null(Active("RewardBtn"));

		Do("click BtnDataReset", "type rightText 12345", "click BtnDataResetOk");
		Assert.Null(Active("alertObj"));
		Assert.False(Application.isQuitting);
		Do("click BtnDataReset");
		Do("type rightText " + TextOf("leftText"), "click BtnDataResetOk");
		Assert.True(Application.isQuitting);
		Assert.False(PlayerPrefs.HasKey("alreadyRewarded"));
	}

	[Fact]
	public void BackupMarksTheDataAndQuits()
	{
		StartGame();
		Do("click BtnSetting", "wait 0.2", "click BtnBackup", "click BtnBackupOk");
		Assert.Equal("NONE", PlayerPrefs.GetString("HasOldData"));
		Assert.True(Application.isQuitting);
	}

	private void TypeCoupon(string code)
	{
		foreach (char key in code) Do("click Key" + key);
		Do("wait 0.1");
	}

	[Fact]
	public void CouponsAreTypedOnTheKeypadAndPayTheirRewardsOnce()
	{
		StartGame();
		Do("click BtnCoupon", "wait 0.2");
		Assert.Equal("Enter the coupon code", TextOf("PlaceHolder"));
		Assert.False(Active("BtnCouponSubmit").GetComponent<Button>().interactable);
		TypeCoupon("WELCOME0012");
		Assert.Equal("WELCOME001", TextOf("Text"));
		Assert.Null(TextOf("PlaceHolder"));
		Assert.True(Active("BtnCouponSubmit").GetComponent<Button>().interactable);
		Do("click BtnCouponSubmit", "wait 0.5");
		Assert.Equal("Coin + 1000\nDiamond + 50\n", TextOf("_alertMsg"));
		Assert.Equal(1200, GameManager.Instance.Coin);
		Assert.Equal(50, GameManager.Instance.RemainCash);
		Assert.Equal(string.Empty, TextOf("Text"));

		TypeCoupon("WELCOME001");
		Do("click BtnCouponSubmit", "wait 0.5");
		Assert.Equal("This coupon has been used", TextOf("_alertMsg"));
		TypeCoupon("NOSUCHCODE");
		Do("click BtnBackspace", "click BtnBackspace");
		Assert.Equal("NOSUCHCO", TextOf("Text"));
		TypeCoupon("DE");
		Do("click BtnCouponSubmit", "wait 0.5");
		Assert.Equal("Unknown coupon", TextOf("_alertMsg"));

		Server.Dispose();
		TypeCoupon("POINTS0001");
		Do("click BtnCouponSubmit", "wait 0.5");
		Assert.NotNull(Active("errorAlert"));
	}

	[Fact]
	public void SavesReachTheServerInTurnAndTheNextStartCarriesThem()
	{
		StartGame();
		Do("click BtnSkill", "wait 0.2", "click btnBuy", "click BtnBack", "wait 10");
		Member member = Server.Members.Single();
		Assert.Equal("0,-1,-1,-1,-1", member.Saved["USE_SKILL"]);
		Assert.Equal("100", member.Saved["REMAIN_COIN"]);
		Assert.False(member.Saved.ContainsKey("DAMAGE_LEVEL"));
		Do("wait 10");
		Assert.Equal("1", member.Saved["UNLOCK_LEVEL"]);
		Do("wait 10");
		Assert.Equal("0", member.Saved["DAMAGE_LEVEL"]);
		Do("wait 10");
		Assert.True(member.Saved.ContainsKey("OBTAIN_MASK_USE_INDEX"));
		// The stage-clear answer's ranks are kept and the menu shows them.
		Assert.Equal(1, GameManager.Instance.ChallengeRank);
		Do("call Map.SetChallengeableMap 1", "click BtnSkill", "wait 0.2", "click BtnBack", "wait 0.2");
		Assert.Equal("1 th", TextOf("ChallengeRankTextUi"));

		// A new phone with the same device finds the saved data on the server (reset mode ADD_POINT),
		// takes it and alerts the server's notice; the start after that loads locally.
		Settings.Notice = "Welcome back";
		Restart();
		Assert.Contains(Debug.Lines, l => l == "1");
		Assert.Equal(0, Skill.GetAt(0).Level);
		Assert.Equal("Welcome back", TextOf("_alertMsg"));
		Restart(samePhone: true);
		Assert.Contains(Debug.Lines, l => l == "0");
		Assert.Equal(0, Skill.GetAt(0).Level);
		Assert.Null(TextOf("_alertMsg"));
		Do("call GameManager.StartInitializeDataCoroutine", "wait 0.5");
		Assert.Empty(Server.Members.Single().Saved);
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void TheDeviceLanguageIsChosenWhenItHasATableElseTheBaseLanguage()
	{
		Application.systemLanguage = SystemLanguage.Korean;
		try
		{
			StartGame();
			Assert.Equal(SystemLanguage.Korean, LocalizeManager.instance.currentLanguage);
			Assert.Contains(WWW.Requests, u => u.EndsWith("wb/data/DataMap_Korean"));
			Assert.Equal("챌린지", TextOf("ChallengeLabel"));
			Assert.Equal("logo_Korean", Active("Logo").GetComponent<Image>().sprite.name);
			Assert.Equal("1 위", TextOf("StoryRankTextUi"));
			Do("click BtnSetting", "wait 0.2", "click BtnGerman");
			Assert.Equal(SystemLanguage.German, LocalizeManager.instance.baseLanguage);
			Do("click BtnBack", "wait 0.2");
			Assert.Equal("Herausforderung", TextOf("ChallengeLabel"));
		}
		finally { Application.systemLanguage = SystemLanguage.English; }
		Application.systemLanguage = SystemLanguage.French;
		try
		{
			Restart();
			Assert.Equal(SystemLanguage.English, LocalizeManager.instance.currentLanguage);
		}
		finally { Application.systemLanguage = SystemLanguage.English; }
	}

	[Fact]
	public void TheTutorialsShowOnceAndLeadOn()
	{
		StartGame();
		GameManager game = GameManager.Instance;
		Assert.True(game.tutorialMenuHelp.activeSelf);
		Do("click TutorialNext3", "wait 0.2");
		Assert.Equal("Cartoon0", Engine.ActiveScene);
		Do("click Page0", "click Page1", "click Page2", "wait 0.2", "click BtnBack", "wait 0.2");
		Assert.False(game.tutorialMenuHelp.activeSelf);

		PlayStage();
		Assert.Equal(1, PlayerPrefs.GetInt("TUITORIAL_MAIN_"));
		while (Boxes().Length > 0) Do("hit NormalAttack 10");
		Assert.True(game.tutorialGetSkill.activeSelf);
		Do("click TutorialNext0", "click TutorialNext1", "wait 0.2");
		Assert.Equal("Skill", Engine.ActiveScene);
		Assert.True(game.tutorialUpgradeSkill.activeSelf);
		Do("click TutorialNext2");
		Assert.NotNull(Active("InfoParent"));

		// The second stage's clear shows the point hint; its last step spends a point.
		Map.CurrentMap.CurrentStageIndex = 1;
		GameManager.Instance.RemainPoint = 4;
		Do("click BtnBack", "wait 0.2", "call MenuManager.GoMap 0", "wait 0.5", "call StageManager.Go 1", "wait 1", "click btnGo", "wait 0.5", "click BtnReady", "wait 0.5");
		while (Boxes().Length > 0) Do("hit NormalAttack 10");
		Assert.True(game.tutorialGetPoint.activeSelf);
		Do("click BtnNext", "wait 0.2");
		Menu menu = Find<Menu>();
		menu.GoScene("Point");
		Do("wait 0.5");
		Assert.True(game.tutorialUpgradePoint.activeSelf);
		Do("click TutorialNext5");
		Assert.Equal(1, DataPoint.DamageLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("TUTORIAL_GET_POINT"));
	}

	[Fact]
	public void TheSmallPartsFollowTheirValues()
	{
		StartGame();
		Assert.True(Social.localUser.authenticated);
		Assert.Equal("YOUR_UNITY_ADS_GAME_ID", Advertisement.GameId);
		GameManager game = GameManager.Instance;
		GameObject levelUp = (GameObject)Host.Get(game, "BtnLevelUp");
		game.RemainPoint = 3;
		Assert.True(levelUp.activeSelf);
		game.RemainPoint = 0;
		Assert.False(levelUp.activeSelf);

		// The counters roll to their new values.
		game.Coin = 5000;
		Do("wait 0.05");
		Assert.NotEqual("5,000", TextOf("coinText"));
		Do("wait 2");
		Assert.Equal("5,000", TextOf("coinText"));

		// A diamond store edited by hand is caught by the split-sum guard.
		game.RemainCash = 100;
		PlayerPrefs.SetInt("REMAIN_CASH", 5000);
		game.RemainCash = 5010;
		Assert.Equal(-99999, game.RemainCash);

		PlayerPrefs.SetInt("REMAIN_CASH", 95000);
		Do("click BtnSetting", "wait 0.2");
		Assert.Null(Active("RewardBtn"));

		Do("click BtnBack", "wait 0.2", "call MenuManager.GoMap 0", "wait 0.5", "click btnGo", "wait 0.5", "call OnEventAudio.Play 0", "call OnEventAudio.Play 1");
		Assert.Equal(1, game.audioDanger.PlayCount);
		Assert.True(game.audioReady.PlayCount >= 1);
	}

	[Fact]
	public void TheBanScreenRetriesTheLoading()
	{
		Settings.BannedMembers.Add(1);
		StartGame();
		Assert.Equal("Ban", Engine.ActiveScene);
		Settings.BannedMembers.Clear();
		Do("click Retry", "wait 2");
		Assert.Equal("Menu", Engine.ActiveScene);
	}
}
