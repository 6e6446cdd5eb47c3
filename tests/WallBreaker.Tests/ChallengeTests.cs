using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using WallBreaker.Example;
using Xunit;

// Challenge play: choosing a level, the boss fight, clear with a box, fail, next and retry.
public class ChallengeTests : GameTest
{
	/// <summary>
	/// Five slot lines of three values each, every value -1, in the form ChallengeBox.LoadMember
	/// reads; as CollectionTests shows, a -1 slot counts as EMPTY.
	/// </summary>
	private const string EmptyBoxes = "-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n";

	/// <summary>
	/// Without CHALLENGEABLE_MAP_INDEX at 1, GoChallenge only shows the 'Clear the first map'
	/// alert, as the first test checks with empty prefs.
	/// </summary>
	private void StartChallenge(int level, int best)
	{
		PlayerPrefs.SetInt("CHALLENGEABLE_MAP_INDEX", 1);
		PlayerPrefs.SetInt("CHALLENGE_BEST_LEVEL", best);
		PlayerPrefs.SetInt("CHALLENGE_CURRENT_LEVEL", level);
		PlayerPrefs.SetInt("DAMAGE_LEVEL", 50);
		StartGame();
		// Two seconds let the challenge list build; after Go, 0.2 s lets the requested
		// MainChallenge scene be built at the end of a frame.
		Do("call MenuManager.GoChallenge", "wait 2", "click btnGo", "wait 0.2");
	}

	private static Boss Boss { get { return Find<Boss>(); } }

	private static MainChallengeManager Manager { get { return MainChallengeManager.Instance; } }

	[Fact]
	public void ChallengeOpensAfterTheFirstMapListsLevelsAndWarnsWhenTheSlotsAreFull()
	{
		StartGame();
		Do("call MenuManager.GoChallenge");
		// With no map cleared, the alert is shown and the active scene stays Menu.
		Assert.Equal("Clear the first map to open the challenge", TextOf("_alertMsg"));
		Assert.Equal("Menu", Engine.ActiveScene);

		PlayerPrefs.SetInt("CHALLENGEABLE_MAP_INDEX", 1);
		PlayerPrefs.SetInt("CHALLENGE_BEST_LEVEL", 3);
		PlayerPrefs.SetInt("CHALLENGE_CURRENT_LEVEL", 2);
		ChallengeBox.LoadMember("0,1,-1\n0,1,-1\n0,1,-1\n0,1,-1\n0,1,-1\n");
		Do("click AlertOk", "call MenuManager.GoChallenge", "wait 1");
		// A best level of 3 gives four ChallengeList entries, and the list starts at index 2, the
		// saved current level.
		Assert.Equal(4, Engine.Objects().Count(g => g.GetComponent<ChallengeList>() != null));
		Assert.Equal(2, (int)Host.Get(ChallengeManager.Instance, "currentIndex"));
		Do("click btnGo");
		// Every slot line starts with a value other than -1, so no slot is free and Go shows the
		// warning instead of loading the scene.
		Assert.Equal("The box storage is full", TextOf("warningText"));

		ChallengeBox.LoadMember(EmptyBoxes);
		// Once the slots are empty, Go from index 1 loads MainChallenge and stores 1 as the
		// current level.
		Do("click WarningOk", "call ChallengeManager.Go 1", "wait 1", "click btnGo", "wait 0.2");
		Assert.Equal("MainChallenge", Engine.ActiveScene);
		Assert.Equal(1, LevelRecord.CurrentChallengeLevel);
	}

	[Fact]
	public void TheBossHoldsTheLevelTotalAndTheWavesFillTheCount()
	{
		StartChallenge(12, 20);
		Assert.Equal("boss0(Clone)", Boss.name);
		// The score starts at 140 × 50 = 7000 and is shown with a group separator as 7,000.
		Assert.Equal(140 * 50, Manager.Score);
		Assert.Equal("7,000", TextOf("scoretext"));
		Do("click BtnReady", "wait 2");
		// Two seconds after Ready, 20 blocks are counted against a limit of 40, shown as ' 20 /
		// 40'.
		Assert.Equal(20, Manager.Progress);
		Assert.Equal(" 20 / 40", TextOf("counttext"));
		// Level 12 has a lane of small blocks every 5 seconds.
		Do("wait 4");
		Assert.Equal(21, Manager.Progress);
		Block block = Boxes().Select(b => b.GetComponent<Block>()).First(b => b != null);
		Assert.Equal(140, block.MaxHp);
		// Dropping one block's Hp to 0 takes it off the count again, 21 back to 20, and leaves no
		// active Coin.
		block.Hp = 0;
		Assert.Equal(20, Manager.Progress);
		Assert.Equal(0, Engine.Objects().Count(g => g.activeInHierarchy && g.GetComponent<Coin>() != null));
	}

	[Fact]
	public void TooManyBlocksFailTheChallengeAndRetryStartsItAgain()
	{
		StartChallenge(0, 0);
		// At level 0, 19 seconds of waves fill the count and the fail panel names the level.
		Do("click BtnReady", "wait 19");
		Assert.Equal("Challenge 0 Failed", TextOf("uiFailChallengeTitle"));
		Do("click BtnChallengeRetry", "wait 0.2");
		Assert.Equal("MainChallenge", Engine.ActiveScene);
		// Retry reloads MainChallenge, and level 0's score is back at 1000.
		Assert.Equal("1,000", TextOf("scoretext"));
	}

	[Fact]
	public void HitsLowerTheScoreAndDriveDashAndThrownBlocks()
	{
		StartChallenge(1, 1);
		Do("click BtnReady", "wait 2.5");
		Assert.Equal("boss1(Clone)", Boss.name);
		long score = Manager.Score;
		int blocks = Manager.Progress;
		for (int i = 0; i < 5; i++) Do("hit NormalAttack 1 boss");
		// Each hit takes exactly the damage the boss lost off the score, so after five hits the
		// drop equals MaxHealth minus Health.
		Assert.Equal(score - (Boss.MaxHealth - Boss.Health), Manager.Score);
		// Every fifth hit throws two blocks.
		Assert.Equal(blocks + 2, Manager.Progress);
	}

	[Fact]
	public void EveryFifthHitTheBossDashesAndGivingUpLeavesForTheMenu()
	{
		StartChallenge(0, 0);
		DataPoint.DamageLevel = 0;
		Do("click BtnReady");
		Vector3 start = Boss.transform.position;
		for (int i = 0; i < 5; i++) Do("hit NormalAttack 1 boss");
		// Animator.Played keeps the names of the animations played; after the fifth hit the last
		// one is dash, and the boss has moved from where it started.
		Assert.Equal("dash", Boss.GetComponent<Animator>().Played.Last());
		Assert.NotEqual(start, Boss.transform.position);

		// Escape opens the pause panel, whose GiveUp button leads back to Menu.
		Do("key Escape", "click BtnGiveUp", "wait 0.2");
		Assert.Equal("Menu", Engine.ActiveScene);
	}

	[Fact]
	public void TheDividingBossSharesItsHealthAndHealsUpToItsMaximum()
	{
		StartChallenge(2, 2);
		Boss boss = Boss;
		// At level 2 the starting score is twice the boss's maximum health.
		Assert.Equal(2 * boss.MaxHealth, Manager.Score);
		Do("click BtnReady");
		boss.OnDamaged(boss.MaxHealth / 2);
		// After 8.1 s the heal has fired once: for a maximum of 1000, the 500 left after the half
		// hit becomes 500 + 100.
		Do("wait 8.1");
		// The heal event gives back a tenth of the maximum.
		Assert.Equal(boss.MaxHealth / 2 + boss.MaxHealth / 10, boss.Health);
		Do("wait 8");
		// A hit for the full maximum splits the boss into two active Boss parts of half the
		// maximum each, and deactivates the original.
		boss.OnDamaged(boss.MaxHealth);
		Boss[] parts = Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Boss>()).Where(b => b != null).ToArray();
		Assert.Equal(2, parts.Length);
		Assert.All(parts, p => Assert.Equal(boss.MaxHealth / 2, p.MaxHealth));
		Assert.False(boss.gameObject.activeSelf);
		parts[0].OnDamaged(parts[0].MaxHealth);
		parts[1].OnDamaged(parts[1].MaxHealth + 1);
		// Once both parts are brought down, the clear panel is active.
		Assert.NotNull(Active("uiClearChallenge"));
	}

	[Fact]
	public void ABossLeavingTheFieldComesBackAndABlockIsTakenBack()
	{
		StartChallenge(0, 0);
		Do("click BtnReady", "wait 0.5");
		// Put far off the field, the boss crossing ExitCatcher is brought back to the x of the
		// camera's viewport centre.
		Boss.transform.position = new Vector3(50, 50, 0);
		Do("exit ExitCatcher 1 boss");
		Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0)).x, Boss.transform.position.x);
		GameObject block = Boxes().First(b => b.GetComponent<Block>() != null);
		Do("exit ExitCatcher 1 " + block.name);
		// A block crossing ExitCatcher is deactivated.
		Assert.False(block.activeSelf);
	}

	[Fact]
	public void ClearingTheBestLevelAddsABoxRaisesTheBestLevelAndNextStartsTheNextLevel()
	{
		ChallengeBox.LoadMember(EmptyBoxes);
		StartChallenge(3, 3);
		Do("click BtnReady");
		// A hit that leaves exactly zero leaves the boss standing, as the score does.
		Boss.OnDamaged(Manager.Score);
		Assert.True(Boss.gameObject.activeSelf);
		Boss.OnDamaged(1);
		// One more point ends the fight: the clear panel names the level and the box that went
		// into slot 0.
		Assert.Equal("Challenge 3 Clear!", TextOf("uiClearChallengeTitle"));
		Assert.Equal(SpriteRecord.GetAt(ChallengeBox.GetAt(0).Grade).Name, TextOf("uiClearChallengeBoxName"));
		// Clearing the best level 3 raises it to 4, posts 3 to the recording platform's
		// leaderboard and saves the slots under OBTAIN_BOX.
		Assert.Equal(4, LevelRecord.BestChallengeLevel);
		Assert.Equal(3, ((RecordingPlatform)Social.Active).Scores["LEADERBOARD_ID_2"]);
		Assert.Equal(ChallengeBox.SlotSummary, PlayerPrefs.GetString("OBTAIN_BOX"));
		Do("click BtnNextChallenge", "wait 0.2");
		// Next makes 4 the current level and its start panel reads 'Challenge 4 Round'.
		Assert.Equal(4, LevelRecord.CurrentChallengeLevel);
		Assert.Equal("Challenge 4 Round", TextOf("uiStartTitle"));
	}

	[Fact]
	public void WithNoFreeSlotTheClearShowsTheNoBoxPanelAndLevelHundredHasNoNext()
	{
		StartChallenge(100, 100);
		// The slots are filled after the scene is up, so the clear has nowhere to put a box.
		ChallengeBox.LoadMember("0,1,-1\n0,1,-1\n0,1,-1\n0,1,-1\n0,1,-1\n");
		Do("click BtnReady");
		Boss.OnDamaged(Manager.Score + 1);
		Assert.NotNull(Active("uiClearChallengeWhenNoneObtainBox"));
		// At level 100 the no-box panel shows no Next button.
		Assert.Null(Active("BtnNextChallengeNoBox"));
		// The best level stays capped at 100.
		Assert.Equal(100, LevelRecord.BestChallengeLevel);

		Do("click BtnChallengeMenu", "wait 0.2");
		// The menu button on that panel loads Menu.
		Assert.Equal("Menu", Engine.ActiveScene);
	}
}
