/*
 * Checks masks, pets and challenge box slots without a scene, through their static APIs on a
 * detached GameManager. LoadTables fills every table these read and leaves all five box slots
 * empty, so each test starts from the same rows. Upgrades, re-rolls and save-and-reload round
 * trips are compared with numbers traced from those rows, and box grades are checked by steering
 * the engine's random roll.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Masks, pets and the challenge box slots (no scene).
public class CollectionTests : EngineTest
{
	private const string EmptyBoxes = "-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n";

	private static void LoadTables()
	{
		// A count line of 101, then one row for each level 0 to 100, each holding the level and
		// ten tab-separated values.
		LevelRecord.Load("101\n" + string.Concat(System.Linq.Enumerable.Range(0, 101).Select(i => i + "\t10\t0\t5\t20\t0\t0\t0\t0\t0\t0\n")));
		LevelEntry.Load("0\tFox\tFox power\tskyfall\t1.1\t2\n1\tOwl\tOwl power\trift\t1.2\t3\n");
		PetData.Load("0\tBocksu\tluck\t1\t2\t3\t4\t1.1\t2\n");
		// Grades by descending threshold: 0 always, 1 at or below 0.3, 2 at or below 0.1, 3 at or below 0.01.
		SpriteRecord.Load("0\tWood\t1\t10\t1\t60\n1\tIron\t0.3\t20\t2\t600\n2\tGold\t0.1\t30\t3\t3600\n3\tGem\t0.01\t40\t4\t7200");
		ChallengeBox.Load("2\n100\t10\n200\t20\n");
		ChallengeBox.LoadMember(EmptyBoxes);
	}

	[Fact]
	public void MasksAreAddedUpgradedResetAndSaved()
	{
		DetachedGameManager();
		LoadTables();
		Mask.Load(string.Empty, -1);

		Mask mask = Mask.AddByMaskGrade(2, 10);
		Assert.Equal(2, mask.Grade);
		// This grade-2 mask costs 200000 to upgrade; one upgrade doubles the price to 400000 and
		// multiplies Potency by 1.05.
		Assert.Equal(200000, mask.UpgradePrice);
		// Exactly two of the six stats differ from 1.
		Assert.Equal(2, new[] { mask.Damage, mask.CriticalDamage, mask.CriticalRate, mask.CoinRate, mask.ExpRate, mask.MoveSpeed }.Count(v => v != 1f));
		float potency = mask.Potency;

		mask.Upgrade();
		Assert.Equal(1, mask.UpgradeCount);
		Assert.Equal(400000, mask.UpgradePrice);
		Assert.Equal(potency * 1.05f, mask.Potency, 4);

		Mask.Use(0);
		string summary = Mask.Summary;
		// Reloading the summary with the used index reproduces the same summary, and the used mask
		// is the object at index 0.
		Mask.Load(summary, Mask.UsedIndex);
		Assert.Equal(summary, Mask.Summary);
		Assert.Same(Mask.Get(0), Mask.UsedMask());

		Mask.ChangeOptionAt(0);
		// A re-roll puts the upgrade count back to 0 and the price back to its base of 200000.
		Assert.Equal(0, Mask.Get(0).UpgradeCount);
		Assert.Equal(200000, Mask.Get(0).UpgradePrice);

		Mask.RemoveAt(0);
		// Removing the worn mask leaves none worn and none owned.
		Assert.Null(Mask.UsedMask());
		Assert.Equal(0, Mask.OwnedCount);
	}

	[Fact]
	public void PetsAreAddedUpgradedResetAndSaved()
	{
		DetachedGameManager();
		LoadTables();
		Mask.Load(string.Empty, -1);
		Pet.Load(string.Empty, -1);

		Pet pet = Pet.AddByPetGrade(1, 0);
		// Grade 1 on pet row 0 costs 50000 with power 1.109; each level multiplies the power by
		// 1.1.
		Assert.Equal(50000, pet.Cost);
		Assert.Equal(1.109f, pet.Power, 4);
		// Adding saves the pets at once.
		Assert.Equal(Pet.SaveData, PlayerPrefs.GetString("OBTAIN_PET_DATA"));

		Pet.UpgradeAt(0);
		Assert.Equal(1, pet.Level);
		Assert.Equal(1.109f * 1.1f, pet.Power, 4);

		Pet.Use(0);
		Pet.Load(Pet.SaveData, Pet.UsedIndex);
		Assert.Equal(1, Pet.UsedPet().Level);

		Pet.ChangeOptionAt(0);
		Assert.Equal(0, Pet.Get(0).Level);
		// The re-roll returns the level to 0 and the power to its base, compared to three places.
		Assert.Equal(1.109f, Pet.Get(0).Power, 3);
	}

	[Fact]
	public void ChallengeBoxesFillSlotsAndOpenOverTime()
	{
		GameManager manager = DetachedGameManager();
		LoadTables();

		// A fixed seed makes the five Adds draw the same rolls on every run.
		Random.InitState(1);
		for (int i = 0; i < 5; i++)
			Assert.NotNull(ChallengeBox.Add(1));
		// All five slots full.
		Assert.Null(ChallengeBox.Add(1));
		Assert.Equal(-1, ChallengeBox.FreeSlotIndex);

		// Each slot line is nine characters, so Substring(9) drops the first line: slot 0 becomes
		// 1,1,-1 and the other four stay empty.
		ChallengeBox.LoadMember("1,1,-1\n" + EmptyBoxes.Substring(9));
		ChallengeBox box = ChallengeBox.GetAt(0);
		Assert.Equal(BoxStatus.READY, box.Status);
		Assert.Equal(40, box.RewardCoin);
		Assert.Equal(400, box.RewardExp);
		Assert.Equal(20, box.RewardCash);
		Assert.Equal(BoxStatus.EMPTY, ChallengeBox.GetAt(1).Status);

		manager.time = 1000;
		// Opening at time 1000 leaves 599 seconds just after the start, and at 1600 the box counts
		// as OPENED.
		box.OpenStart();
		Assert.Equal(BoxStatus.OPENING, box.Status);
		Assert.Equal(599, box.RemainingTime);
		manager.time = 1600;
		Assert.Equal(BoxStatus.OPENED, box.Status);

		// The opened slot is saved as 1,1,999; carriage returns are stripped so the comparison
		// holds whatever line ending the summary uses.
		Assert.Equal("1,1,999\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n", ChallengeBox.SlotSummary.Replace("\r", ""));
		box.Remove();
		// Removing the box makes slot 0 the first free one again.
		Assert.Equal(0, ChallengeBox.FreeSlotIndex);
	}

	[Theory]
	[InlineData(0.005f, 3)]
	[InlineData(0.01f, 3)]
	[InlineData(0.0101f, 2)]
	[InlineData(0.3f, 1)]
	[InlineData(0.31f, 0)]
	public void BoxGradeFollowsTheWeights(float roll, int grade)
	{
		DetachedGameManager();
		LoadTables();
		Assert.Equal(grade, BoxGradeFor(roll));
	}

	// The grade ChallengeBox.Add gives for a roll, found by seeding the engine's random until it rolls that value.
	private static int BoxGradeFor(float roll)
	{
		// Tries up to a million seeds for a first Random.Range within 0.002 of the roll and on the
		// same side of every threshold. It then re-seeds, so that Add draws that same value on
		// emptied slots.
		for (int seed = 0; seed < 1000000; seed++)
		{
			Random.InitState(seed);
			float value = Random.Range(0f, 1f);
			if (System.Math.Abs(value - roll) < 0.002f && (value <= 0.01f) == (roll <= 0.01f) && (value <= 0.1f) == (roll <= 0.1f) && (value <= 0.3f) == (roll <= 0.3f))
			{
				ChallengeBox.LoadMember(EmptyBoxes);
				Random.InitState(seed);
				return ChallengeBox.Add(0).Grade;
			}
		}
		// No seed within range produced a close enough roll.
		throw new System.InvalidOperationException("no seed rolls " + roll);
	}
}
