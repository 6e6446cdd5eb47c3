using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using WallBreaker.Example;
using Xunit;

// Story play, from the menu to a stage's end, as the example joins the scripts.
public class StoryTests : GameTest
{
	[Fact]
	public void MenuOpensAnOpenMapRefusesALockedOneAndSwipes()
	{
		StartGame();
		Do("call MenuManager.GoMap 1");
		Assert.Equal("This map is locked", TextOf("_alertMsg"));
		Do("click AlertOk", "click BtnRight", "wait 1");
		Assert.Equal(1, (int)Host.Get(MenuManager.Instance, "currentIndex"));
		Do("click BtnLeft", "wait 1");
		Assert.Equal(0, (int)Host.Get(MenuManager.Instance, "currentIndex"));
		// A finger dragged to the left moves the list on.
		Do("touch 700 960 0.5 450 960", "wait 1");
		Assert.Equal(1, (int)Host.Get(MenuManager.Instance, "currentIndex"));
		Do("touch 450 960 0.5 700 960", "wait 1");
		Assert.Equal(0, (int)Host.Get(MenuManager.Instance, "currentIndex"));
		Do("call MenuManager.GoMap 0", "wait 0.2");
		Assert.Equal("Stage", Engine.ActiveScene);
		Assert.Equal("Forest", TextOf("title"));
	}

	[Fact]
	public void StageListLocksLaterStagesAndStartsTheSelectedOne()
	{
		StartGame();
		Do("call MenuManager.GoMap 0", "wait 0.5", "call StageManager.Go 1", "wait 1");
		Assert.Equal(3, Engine.Objects().Count(g => g.GetComponent<StageList>() != null));
		Assert.False(Active("btnGo").GetComponent<Button>().interactable);
		Assert.Null(Active("btnGoText"));
		Do("call StageManager.Go 0", "wait 1", "click btnGo", "wait 0.2");
		Assert.Equal("Timeattack", Engine.ActiveScene);
		Assert.Equal("Forest 0 Round", TextOf("uiStartTitle"));
		Assert.Equal("Break every box in 60 seconds!", TextOf("uiStartText"));
	}

	[Fact]
	public void TimeattackSpawnsTheStageBlocksAndFailsWhenTimeRunsOut()
	{
		StartGame();
		PlayStage();
		// The main help shows on the first start; its last step starts the game.
		Assert.Equal(1, PlayerPrefs.GetInt("TUITORIAL_MAIN_"));
		Assert.Equal(6, Boxes().Length);
		Assert.Equal("60", TextOf("counttext"));
		Do("wait 60.5");
		Assert.Equal("Forest 0 Failed", TextOf("uiFailStoryTitle"));
		Assert.Equal(0, Boxes().Length);
		Do("click BtnFailRetry", "wait 0.2");
		Assert.Equal("60", TextOf("counttext"));
	}

	[Fact]
	public void TimeattackClearsWhenTheLastBlockBreaksAndPaysTheStage()
	{
		StartGame();
		PlayStage();
		while (Boxes().Length > 0) Do("hit NormalAttack 10");
		Do("wait 1");
		Assert.Equal("Forest 0 Clear!", TextOf("uiClearStoryTitle"));
		Assert.Equal(300, GameManager.Instance.Coin);
		Assert.Equal(5, GameManager.Instance.RemainCash);
		Assert.Equal(50, GameManager.Instance.CurrentExp);
		Assert.Equal(1, Map.CurrentMap.ChallengeableStageIndex);
		Assert.Equal(1, ((RecordingPlatform)Social.Active).Scores["LEADERBOARD_ID_1"]);
		Assert.Equal("1,0,0,", PlayerPrefs.GetString("CHALLENGE_STAGES"));
		// The skill hint of the first clear shows the stage's coins.
		Assert.Equal("100", TextOf("tutorialGetSkillCoinText"));
		// The next stage is the current one on the next start too.
		Do("click BtnNext", "wait 0.5");
		Restart(samePhone: true);
		Assert.Equal(1, Map.CurrentMap.CurrentStageIndex);
	}

	[Fact]
	public void PauseOnEscapeAndPlayResumes()
	{
		StartGame();
		PlayStage();
		Do("key Escape");
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Active("uiBackMenu"));
		Do("click BtnPlay");
		Assert.Equal(1f, Time.timeScale);
	}
}
