using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using WallBreaker.Example;
using Xunit;

// The growth screens the menu opens, through their buttons.
public class GrowthTests : GameTest
{
	/// <summary>
	/// Two saved mask rows, one per line, in the form read from OBTAIN_MASK.
	/// </summary>
	private const string TwoMasks = "0\t1\t0\t10000\t2\t1.5\t1\t1\t1\t1\t1\n1\t3\t20\t1000\t1\t2\t1\t1\t1\t1\t1\n";

	/// <summary>
	/// Menu buttons are named Btn followed by the screen's name.
	/// </summary>
	private void Open(string scene)
	{
		StartGame();
		Do("click Btn" + scene, "wait 1");
	}

	[Fact]
	public void SkillsAreBoughtLevelledEquippedAndSlotsUnlocked()
	{
		PlayerPrefs.SetString("REMAIN_COIN", "350");
		Open("Skill");
		Assert.Equal("Buy", TextOf("btnBuyText"));
		Do("click btnBuy");
		Assert.Equal(0, Skill.GetAt(0).Level);
		// The first skill costs 100, so 350 coins become 250, and a second buy is refused.
		Assert.Equal(250, GameManager.Instance.Coin);
		// Bought skills go into the free slot: the first slot shows its icon.
		Assert.Equal("0,-1,-1,-1,-1", PlayerPrefs.GetString("USE_SKILL"));
		// The bought skill takes the first free slot, and the use button now offers Release.
		Assert.Equal("Release", TextOf("btnUseText"));
		Do("click btnBuy");
		Assert.Equal("Not enough coins", TextOf("_alertMsg"));
		Do("click AlertOk", "click btnUse");
		// Using an equipped skill releases it, which empties every slot.
		Assert.Equal("-1,-1,-1,-1,-1", PlayerPrefs.GetString("USE_SKILL"));

		Do("click btnInfo");
		Assert.Equal("Down Attack Lv.0", TextOf("InfoLevelText"));
		Assert.Equal("Cooldown 10.0s ▶ 8.5s\nDamage x1.50 ▶ x2.00", TextOf("InfoSkillData"));
		// The touch drags leftward and the list ends on index 2.
		Do("click InfoParentClose", "touch 700 960 0.5 500 960", "wait 1");
		Assert.Equal(2, (int)Host.Get(SkillManager.Instance, "currentIndex"));
		Do("call SkillManager.Go 0", "wait 1");

		// The second slot is locked: its button opens the unlock offer for 500 coins.
		GameManager.Instance.Coin = 900;
		// The second UsedSkill(Clone) is locked; unlocking it costs 500 of the 900 coins and saves
		// UNLOCK_LEVEL as 2.
		Do("click UsedSkill(Clone) 1");
		Assert.Equal("500", TextOf("LockOpenNeedMoney"));
		Do("click BtnLockOpenBuy");
		Assert.Equal(2, Skill.UnlockLevel);
		Assert.Equal(400, GameManager.Instance.Coin);
		Assert.Equal("2", PlayerPrefs.GetInt("UNLOCK_LEVEL").ToString());
	}

	[Fact]
	public void PointsAreSpentUpToTheLastLevelAndResetForDiamonds()
	{
		PlayerPrefs.SetString("CURRENT_EXP", "500");
		PlayerPrefs.SetInt("REMAIN_CASH", 10);
		Open("Point");
		// Level 2 earns 8 points.
		Assert.Equal("Points left : 8 P", TextOf("remainPoint"));
		// Point0's level text shows the damage step 10 ▶ 15, and UpgradePoint10 is not active.
		Assert.Equal("Damage Lv.0\n10 ▶ 15", Engine.Objects().First(g => g.name == "Point0").transform.Find("levelText").GetComponent<Text>().text);
		Assert.Null(Active("UpgradePoint10"));
		// Two upgrades spend two points, 8 down to 6, and the count is saved under REMAIN_POINT.
		Do("click UpgradePoint1", "click UpgradePoint1");
		Assert.Equal(2, DataPoint.DamageLevel);
		Assert.Equal("Points left : 6 P", TextOf("remainPoint"));
		Assert.Equal(6, PlayerPrefs.GetInt("REMAIN_POINT"));

		Do("click BtnPointReset");
		// The reset price shown is 1 diamond. After the reset all 8 points come back and cash goes
		// from 10 to 9, and a second reset finds nothing to refund.
		Assert.Equal("1", TextOf("ResetText"));
		Do("click BtnPointResetOk");
		Assert.Equal(0, DataPoint.TotalLevel);
		Assert.Equal(8, GameManager.Instance.RemainPoint);
		Assert.Equal(9, GameManager.Instance.RemainCash);
		Do("click BtnPointReset", "click BtnPointResetOk");
		Assert.Equal("Nothing to refund", TextOf("_alertMsg"));

		GameManager.Instance.RemainPoint = 0;
		Do("click AlertOk", "click UpgradePoint1");
		// With no points left the upgrade is refused.
		Assert.Equal("Not enough points", TextOf("_alertMsg"));
	}

	[Fact]
	public void MasksAreWornUpgradedReRolledRemovedAndDisassembled()
	{
		PlayerPrefs.SetString("OBTAIN_MASK", TwoMasks);
		PlayerPrefs.SetString("REMAIN_COIN", "20000");
		PlayerPrefs.SetInt("REMAIN_TROLLTOKEN", 100);
		Open("Mask");
		Assert.Equal("2 / 40", TextOf("countText"));
		// The screen opens on the last mask: grade S+ at its top level.
		Do("click btnBuy");
		Assert.Equal("Already at the top level", TextOf("_alertMsg"));
		// Wearing mask 0 sets the used index and GameManager's maskIcon sprite to the entry's
		// icon.
		Do("click AlertOk", "click InfoParentClose", "call MaskManager.Go 0", "wait 1", "click btnUse");
		Assert.Equal(0, Mask.UsedIndex);
		Assert.Equal(LevelEntry.GetAt(0).Icon, ((Image)Host.Get(GameManager.Instance, "maskIcon")).sprite);
		Assert.Equal("Release", TextOf("btnUseText"));
		Do("click btnBuy");
		// One upgrade costs 10000 of the 20000 coins, and the masks are saved at once.
		Assert.Equal(1, Mask.Get(0).UpgradeCount);
		Assert.Equal(10000, GameManager.Instance.Coin);
		Assert.Equal(Mask.Get(0).UpgradePrice.ToString("N0"), TextOf("btnBuyNeedCoinText"));
		Assert.Equal(Mask.Summary, PlayerPrefs.GetString("OBTAIN_MASK"));

		Do("click btnInfo");
		Assert.Equal("Mask 1 <size=36>Lv.1</size>", TextOf("InfoLevelText"));
		Assert.StartsWith("Mask 1 power : x1.5", TextOf("InfoSkillData"));
		Do("click BtnChangeOption", "click BtnChangeOptionOk");
		// A confirmed re-roll resets the upgrade count and spends troll tokens.
		Assert.Equal(0, Mask.Get(0).UpgradeCount);
		Assert.True(GameManager.Instance.RemainTrollToken < 100);

		int tokens = GameManager.Instance.RemainTrollToken;
		// Disassembling the worn mask gives tokens back, leaves one mask owned and none worn.
		Do("click BtnRemove", "click BtnDisassembleOk", "wait 0.2");
		Assert.Equal(1, Mask.OwnedCount);
		Assert.True(GameManager.Instance.RemainTrollToken > tokens);
		Assert.Null(Mask.UsedMask());
	}

	[Fact]
	public void PetsAreWornUpgradedWithTokensUpToLevelFortyAndRemoved()
	{
		PlayerPrefs.SetString("OBTAIN_PET_DATA", "0\t0\t0\t10000\t1.5\n2\t1\t40\t50000\t3\n");
		PlayerPrefs.SetInt("REMAIN_TROLLTOKEN", 2000000000);
		Open("Pet");
		// The screen first shows a pet already at its top level, so the upgrade is refused.
		Do("click btnInfo", "click InfoBtnBuy");
		Assert.Equal("Already at the top level", TextOf("_alertMsg"));
		Do("click AlertOk", "click InfoParentClose", "call PetManager.Go 0", "wait 1", "click btnUse");
		Assert.Equal(0, Pet.UsedIndex);
		Do("click btnInfo", "click InfoBtnBuy");
		// Upgrading the worn pet takes it to level 1 and saves the pets.
		Assert.Equal(1, Pet.Get(0).Level);
		Assert.Equal("Bocksu <size=36>Lv.1</size>", TextOf("InfoLevelText"));
		Assert.Equal(Pet.SaveData, PlayerPrefs.GetString("OBTAIN_PET_DATA"));
		// A change of option checks the price it charges (7 at level 1), not the grade's base of 5.
		GameManager.Instance.RemainTrollToken = 5;
		Do("click BtnChangeOption");
		Assert.Equal("Not enough troll tokens", TextOf("_alertMsg"));
		Assert.Null(Active("changeOptionConfirmAlert"));
		// Removing the worn pet leaves one owned and clears the used index to -1.
		Do("click AlertOk", "click BtnRemove", "click BtnRemoveOk", "wait 0.2");
		Assert.Equal(1, Pet.Count);
		Assert.Equal(-1, Pet.UsedIndex);
	}

	[Fact]
	public void BoxesOpenOverTimeOrForDiamondsAndGiveAMask()
	{
		// Slot 0 holds a level-3 Iron box ready to open, and the player has no diamonds.
		PlayerPrefs.SetString("OBTAIN_BOX", "1,3,-1\n0,2,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n");
		PlayerPrefs.SetInt("REMAIN_CASH", 0);
		Open("Box");
		Assert.Equal("Iron box\nLv.3", TextOf("readyBoxName"));
		Assert.Equal("10m 0s", TextOf("readyTime"));
		// The clock counts whole seconds on the server's time (a float would move in 128 s steps).
		GameManager.Instance.time = 1800000000;
		Do("click BtnOpen0", "wait 2");
		Assert.Equal(BoxStatus.OPENING, ChallengeBox.GetAt(0).Status);
		// Two seconds after opening, the box's timer reads 9m 5x s.
		Assert.StartsWith("9m 5", Engine.Objects().First(g => g.name == "Box0").transform.Find("opening/openingTime").GetComponent<Text>().text);
		GameManager.Instance.time += 590;
		Do("wait 1");
		// After 590 more seconds the box is still opening, and finishing it early needs diamonds
		// the player lacks.
		Assert.Equal(BoxStatus.OPENING, ChallengeBox.GetAt(0).Status);
		Do("click BtnFinish0");
		Assert.Equal("Not enough diamonds", TextOf("_alertMsg"));

		GameManager.Instance.time += 700;
		// 700 more seconds pass the end of the timer; taking the box empties the slot and gives
		// either a mask or a pet.
		Do("click AlertOk", "wait 1.5", "click BtnTake0");
		Assert.Equal(BoxStatus.EMPTY, ChallengeBox.GetAt(0).Status);
		Assert.Equal(1, Mask.OwnedCount + Pet.Count);
		Assert.Equal(10, GameManager.Instance.RemainCash);
		// The player ends with 10 diamonds and (200 + 100 × 3) × 2 + 200 = 1200 coins, while
		// getCoin shows 1,000.
		Assert.Equal((200 + 100 * 3) * 2 + 200, GameManager.Instance.Coin);
		Assert.Equal("1,000", TextOf("getCoin"));
		// Finishing a box now costs a diamond for each started ten minutes left, then pays the box.
		Do("click BtnOpen1", "click BtnFinish1");
		// 10 − 1 + 5 = 14: one diamond pays to finish, and the box adds five.
		Assert.Equal(10 - 1 + 5, GameManager.Instance.RemainCash);
		Assert.Equal(BoxStatus.EMPTY, ChallengeBox.GetAt(1).Status);
		Do("click BtnObtainNext", "wait 0.2");
		// Next opens the screen for what the box gave, Mask or Pet.
		Assert.Contains(Engine.ActiveScene, new[] { "Mask", "Pet" });
	}

	[Fact]
	public void TheBoxShopSellsOpenedBoxesForDiamondsAndTheCashShopAnswersUnpaid()
	{
		PlayerPrefs.SetInt("REMAIN_CASH", 100);
		PlayerPrefs.SetInt("CHALLENGE_BEST_LEVEL", 10);
		Open("Shop");
		// At best level 10 the box costs 65 diamonds: buying it adds 10 diamonds and a mask,
		// leaves shop slot 5 empty and saves the masks.
		Assert.Equal("65", TextOf("buyText"));
		Do("click BtnBuy");
		Assert.Equal(100 - 65 + 10, GameManager.Instance.RemainCash);
		Assert.Equal(1, Mask.OwnedCount);
		Assert.Equal(-1, ChallengeBox.GetAt(5).Grade);
		Assert.Equal(Mask.Summary, PlayerPrefs.GetString("OBTAIN_MASK"));
		Do("click BtnBuy");
		// The 45 left are not enough for a second box.
		Assert.Equal("Not enough diamonds", TextOf("_alertMsg"));

		Do("click AlertOk", "click BtnBack", "wait 0.2", "click BtnCashShop", "wait 1");
		Assert.Equal("1 $", TextOf("buyText"));
		Do("click BtnBuy");
		// In the cash shop the product costs 1 $; without a payment override the purchase is
		// declined and cash stays at 45.
		Assert.Equal("PaymentDeclined", TextOf("_alertMsg"));
		Assert.Equal(45, GameManager.Instance.RemainCash);
	}

	[Fact]
	public void APaidPurchaseGrantsTheDiamondsAndPostsThem()
	{
		// Every payment succeeds in this test; the override is cleared in finally so the other
		// tests keep declined payments.
		UnityPurchasing.PaymentOverride = product => true;
		try
		{
			Open("CashShop");
			Do("click BtnBuy", "wait 0.5");
			Assert.Equal(1000, GameManager.Instance.RemainCash);
			Assert.Equal("1000", Server.Members.Single().Saved["BUY_CASH"]);
		}
		finally { UnityPurchasing.PaymentOverride = null; }
	}
}
