/*
 * Tests the static tables on their own, without a scene. Each test loads small tab-separated
 * tables inline, then either reads derived values back or saves state to a string and loads it
 * again. Map and skill tests follow progress across stage, map and slot limits. The store checks
 * write and compare split values in PlayerPrefs. The culture test changes
 * CultureInfo.CurrentCulture and restores it in a finally block, so later tests parse with the
 * culture they started with.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The loaded tables and the progress kept in PlayerPrefs (no scene).
public class DataTablesTests : EngineTest
{
	/// <summary>
	/// The tail of a stage row, after its index: the second value is read as RewardCoin (100) and
	/// the third as the first block count (5).
	/// </summary>
	private const string Stage = "\t3\t100\t5\t0\t0\t0\t0\t0\t0\t0\t0\t0\t10\tStage1\t10\t5\t50";

	// Two maps of two stages each.
	private static void LoadMaps()
	{
		// A MAP line opens each map with a name and a hex colour, so #0000FF gives Cave the colour
		// (0,0,1,1).
		Map.Load("MAP\tForest\t#00FF00\n0" + Stage + "\n1" + Stage + "\nMAP\tCave\t#0000FF\n0" + Stage + "\n1" + Stage + "\n");
	}

	[Fact]
	public void MapProgressMovesOnAcrossStageAndMapEnds()
	{
		LoadMaps();
		Assert.Equal(2, Map.TotalMaps);
		Assert.Equal(new Color(0, 0, 1, 1), Map.GetAt(1).Color);
		Assert.Equal(100, Map.CurrentMap.CurrentStage.RewardCoin);
		Assert.Equal(5, Map.CurrentMap.CurrentStage.BlockCounts[0]);

		// Clearing stage 0 of map 0 moves that map's challengeable stage on to 1.
		Assert.Equal(NextAction.다음스테이지, Map.ClearCurrentStage());
		Assert.Equal(1, Map.CurrentMap.ChallengeableStageIndex);
		// A stage cleared before moves nothing on.
		Assert.Equal(NextAction.깼던것, Map.ClearCurrentStage());

		Map.CurrentMap.CurrentStageIndex = 1;
		Assert.True(Map.IsLastStageOfCurrentMap);
		// Clearing the last stage of map 0 makes map 1 the challengeable map.
		Assert.Equal(NextAction.다음맵, Map.ClearCurrentStage());
		Assert.Equal(1, Map.ChallengeableMap.Index);
		Assert.True(Map.CanChallengeMap);

		// The last map stays the challengeable one.
		Map.SetCurrentMap(1);
		Map.CurrentMap.CurrentStageIndex = 1;
		Map.CurrentMap.ChallengeableStageIndex = 1;
		// On the last map the same action comes back, but the challengeable map stays at 1.
		Assert.Equal(NextAction.다음맵, Map.ClearCurrentStage());
		Assert.Equal(1, Map.ChallengeableMap.Index);
	}

	[Fact]
	public void ChallengeableStagesRoundTrip()
	{
		LoadMaps();
		Map.GetAt(0).ChallengeableStageIndex = 1;
		Map.GetAt(1).ChallengeableStageIndex = 0;
		string saved = Map.SaveChallengeableMapStages();
		// Each map's index is followed by a comma, the last one included, and TotalStageProgress
		// sums them: 1 + 0 = 1.
		Assert.Equal("1,0,", saved);
		Assert.Equal(1, Map.TotalStageProgress);

		// '0,x' sets map 0 to 0, and an empty string brings the total back to 0.
		Map.LoadChallengeableMapStages("0,x");
		Assert.Equal(0, Map.GetAt(0).ChallengeableStageIndex);
		Map.LoadChallengeableMapStages(saved);
		Assert.Equal(1, Map.GetAt(0).ChallengeableStageIndex);
		Map.LoadChallengeableMapStages(string.Empty);
		Assert.Equal(0, Map.TotalStageProgress);
	}

	// Three skills of two levels: id, code, name, description, level count, costs, cooldowns, rates.
	private static void LoadSkills()
	{
		Skill.Load("0\tskyfall\tSkyfall\tRain\t2\t100\t200\t1\t2\t1.5\t2.5\n"
			+ "1\tdeathmark\tMark\tMark\t2\t300\t400\t1\t2\t2\t3\n"
			+ "2\trift\tRift\tRift\t2\t500\t600\t1\t2\t3\t4\n");
	}

	[Fact]
	public void SkillLevelsAndSlotsFollowTheUnlockLevel()
	{
		LoadSkills();
		Assert.Equal(3, Skill.SkillCount);
		// An unbought skill reads level -1 and NextCost is its first cost, 500 for rift.
		Assert.Equal(-1, Skill.GetByCode("rift").Level);
		Assert.Equal(500, Skill.GetByCode("rift").NextCost);

		// A field that does not parse loads as 0, so the save reads 1,0,0. Skyfall at level 1, the
		// last of its two levels, takes its second rate, 2.5, and has no next cost.
		Skill.LoadLevel("1,0,x");
		Assert.Equal("1,0,0", Skill.SaveData());
		Assert.Equal(2.5f, Skill.GetByCode("skyfall").Rate);
		Assert.Equal(0, Skill.GetByCode("skyfall").NextCost);

		// One slot open: the first skill takes it, none is left for the second.
		Skill.GetAt(0).Use();
		Assert.Equal(-1, Skill.FreeUsedSlot);
		Assert.Equal("0,-1,-1,-1,-1", Skill.UsedSaveData());

		// Unlock level 2 opens a second slot, which rift then takes.
		Skill.UnlockLevel = 2;
		Skill.GetAt(2).Use();
		Assert.Equal("0,2,-1,-1,-1", Skill.UsedSaveData());
		Skill.GetAt(0).Release();
		// Releasing skyfall frees slot 0 while rift stays in slot 1.
		Assert.Equal(0, Skill.FreeUsedSlot);
		Assert.Equal("-1,2,-1,-1,-1", Skill.UsedSaveData());

		// Loading uses only the unlocked slots.
		Skill.UnlockLevel = 1;
		// With one slot open, only the first saved index is kept, and the next slot costs 500.
		Skill.LoadUsedData("1,2,-1,-1,-1");
		Assert.Equal("1,-1,-1,-1,-1", Skill.UsedSaveData());
		Assert.Equal(500, Skill.CurrentSlotCost);
	}

	[Fact]
	public void ExpTableGivesLevelAndRate()
	{
		GameManager manager = DetachedGameManager();
		// A count line, then the experience each level needs. The level is the highest threshold
		// reached, so 99 is level 0, 150 is level 1 and 5000 stays at the top level, 3.
		manager.LoadExp("4\n0\n100\n300\n600\n");
		long[] exps = { 0, 99, 100, 150, 300, 599, 600, 5000 };
		int[] levels = { 0, 0, 1, 1, 2, 2, 3, 3 };
		for (int i = 0; i < exps.Length; i++)
		{
			PlayerPrefs.SetString("CURRENT_EXP", exps[i].ToString());
			Assert.Equal(levels[i], manager.CurrentLevelIndex);
		}
		PlayerPrefs.SetString("CURRENT_EXP", "200");
		// 200 lies halfway between the thresholds 100 and 300, and ExpRate(1) gives 0.5; the last
		// level gives 1.
		Assert.Equal(0.5f, manager.ExpRate(1));
		Assert.Equal(1f, manager.ExpRate(3));
	}

	[Fact]
	public void SplitSumChecksGuardTheStores()
	{
		GameManager manager = DetachedGameManager();
		Assert.True(manager.CheckVaildCash(500));
		// The amount is kept as REMAIN_CASH_left and REMAIN_CASH_right, which add up to 500.
		Assert.Equal(500, PlayerPrefs.GetInt("REMAIN_CASH_left") + PlayerPrefs.GetInt("REMAIN_CASH_right"));
		Assert.True(manager.CheckVaildCoin(70));
		Assert.True(manager.CheckVaildTrollToken(30));

		// A store edited by hand no longer adds up: the check refuses and writes nothing.
		PlayerPrefs.SetInt("REMAIN_CASH_left", 1);
		PlayerPrefs.SetInt("REMAIN_CASH_right", 1);
		Assert.False(manager.CheckVaildCash(10));
		// REMAIN_CASH keeps the 500 it held before the refused check.
		Assert.Equal(500, PlayerPrefs.GetInt("REMAIN_CASH"));
		// A token count changed to 31 fails its check in the same way.
		PlayerPrefs.SetInt("REMAIN_TROLLTOKEN", 31);
		Assert.False(manager.CheckVaildTrollToken(5));
	}

	[Fact]
	public void TablesReadTheServersDecimalsOnAPhoneWithACommaLocaleAndEndAtTheirLastLine()
	{
		// A culture with a comma for decimals and a dot for grouping, set as the current culture
		// while the tables load.
		CultureInfo phone = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		phone.NumberFormat.NumberDecimalSeparator = ",";
		phone.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo before = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = phone;
		try
		{
			LoadSkills();
			Skill.LoadLevel("0,0,0");
			Assert.Equal(1.5f, Skill.GetByCode("skyfall").Rate);
			DataPoint.LoadAttackSpeed("2\n1\n1.1\n");
			DataPoint.AttackSpeedLevel = 1;
			// 1.1 is read with a dot in every table, whatever the current culture.
			Assert.Equal(1.1f, DataPoint.CurrentAttackSpeed);
			LevelEntry.Load("0\tFox\tFox power\tskyfall\t1.1\t2\n");
			Assert.Equal(1.1f, LevelEntry.GetAt(0).MinRatio);
			PetData.Load("0\tBocksu\tluck\t1\t2\t3\t4\t1.1\t2\n");
			Assert.Equal(1.1f, PetData.GetAt(0).MinValue);
			// A table that ends with a newline holds only its lines.
			SpriteRecord.Load("0\tWood\t1\t10\t1\t60\n1\tIron\t0.3\t20\t2\t600\n");
			Assert.Equal(2, SpriteRecord.Count);
			Assert.Equal(0.3f, SpriteRecord.GetAt(SpriteRecord.Count - 1).Weight);
		}
		finally { CultureInfo.CurrentCulture = before; }
	}

	[Fact]
	public void DataPointLevelsAreCappedAndReset()
	{
		UseLanguage("25\tSpeed", "26\tDamage", "28\tCri", "29\tCriDmg", "30\tCoin", "35\t MAX");
		DataPoint.LoadAttackSpeed("3\n1\n1.1\n1.2\n");
		DataPoint.LoadDamage("2\n10\n20\n");
		DataPoint.LoadCoinPlus("2\n1\n1.5\n");
		DataPoint.LoadCriRate("2\n0.1\n0.2\n");
		DataPoint.LoadCriDamage("2\n1.5\n2\n");

		// A level past the table is capped at the last index, 2 for three rows, and counts as the
		// last level.
		DataPoint.AttackSpeedLevel = 9;
		Assert.Equal(2, DataPoint.AttackSpeedLevel);
		Assert.True(DataPoint.IsAttackSpeedLastLevel);
		// Descriptions combine the language table's name with the level, then current ▶ next, or
		// at the top the current value as a percent (1.2 as 120 %) followed by MAX.
		Assert.Equal("Speed Lv.2\n120 % MAX", DataPoint.AttackSpeedDescription);
		Assert.Equal("Damage Lv.0\n10 ▶ 20", DataPoint.DamageDescription);

		DataPoint.DamageLevel = 1;
		Assert.Equal(20, DataPoint.CurrentDamage);
		// TotalLevel adds the stat levels: speed 2 plus damage 1 makes 3.
		Assert.Equal(3, DataPoint.TotalLevel);
		// A reset brings every level to 0 and counts once.
		DataPoint.ResetPoint();
		Assert.Equal(0, DataPoint.TotalLevel);
		Assert.Equal(1, DataPoint.ResetCount);
		// Nothing to refund: the reset is not counted.
		DataPoint.ResetPoint();
		Assert.Equal(1, DataPoint.ResetCount);
	}
}
