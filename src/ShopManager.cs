/*
 * Runs a swipeable shop screen whose behaviour depends on shopIndex: 0 sells boxes for RemainCash,
 * 1 starts an in-app purchase, and 2 does nothing. Awake registers the first instance and lays out
 * the swiper. Select then labels the buy button for the current item, OnClickBuy charges for it
 * and OnClickInfo describes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ShopManager : SwiperManagerBase
{
	private static ShopManager instance;

	public static ShopManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Divided by 1000 for the buy label, so 5000 shows as "5 $".
	/// </summary>
	int[] cashPrices = { 1000, 5000, 10000, 20000, 50000, 90000 };
	int[] boxMinPrices = { 50, 150, 600, 250 };
	int[] boxMaxPrices = { 200, 600, 2400, 1000 };

	[SerializeField]
	private int shopIndex;


	[SerializeField]
	private Button BtnBuy;

	[SerializeField]
	private Button BtnInfo;

	private Text buyText;

	public Sprite petBoxSprite;

	/// <summary>
	/// Interpolates from the index's min to its max by BestLevelCapped percent, truncated; e.g.
	/// index 1 at level 50 gives 150 + 450 * 50 * 0.01 = 375.
	/// </summary>
	private int GetNeedDiaForBox(int index)
	{
		int minPrice = boxMinPrices[index];
		int maxPrice = boxMaxPrices[index];
		return (int)(minPrice + (maxPrice - minPrice) * LevelRecord.BestLevelCapped * 0.01f);
	}

	private void Awake()
	{
		// Only the first ShopManager sets itself up; a later one skips all setup.
		if (instance == null)
		{
			instance = this;
			items = GetComponentsInChildren<SwiperListBase>();
			space = Screen.width / 4f;
			PaddingLeft = (int)(-space * 0.5f);
			PaddingRight = (int)(space * 0.5f);
			Init();
			Go(0);
			GameManager.Instance.BgmNormal();
			buyText = BtnBuy.GetComponentInChildren<Text>();
		}
	}

	protected override void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			SceneManager.LoadScene("Menu");
		}
		base.Update();
		if (shopIndex == 0)
		{
			// Item 3 is the only box whose info button is disabled.
			if (currentIndex == 3)
			{
				BtnInfo.interactable = false;
			}
			else
			{
				BtnInfo.interactable = true;
			}
		}
	}

	protected override void Select(SwiperListBase list)
	{
		switch (shopIndex)
		{
		case 0:
			buyText.text = GetNeedDiaForBox(currentIndex).ToString("N0");
			break;
		case 1:
			buyText.text = (int)(cashPrices[currentIndex] * 0.001) + " $";
			break;
		case 2:
			break;
		}
	}

	public void OnClickBuy()
	{
		switch (shopIndex)
		{
		case 0:
			int price = GetNeedDiaForBox(currentIndex);
			if (GameManager.Instance.RemainCash < price)
			{
				GameManager.Instance.audioCancel.Play();
				GameManager.Instance.Alert(LocalizeManager.instance.GetString(33));
			}
			else
			{
				// The second argument is one-based, so currentIndex is shifted by one.
				ChallengeBox box = ChallengeBox.AddByCash(LevelRecord.BestLevelCapped, currentIndex + 1);
				if (currentIndex == 3)
				{
					ObtainMaskManager.Instance.Open(box, true);
				}
				else
				{
					ObtainMaskManager.Instance.Open(box, false);
				}
				// Rewards are credited before the price is deducted, and everything is saved once
				// at the end.
				GameManager.Instance.Coin += box.RewardCoin;
				GameManager.Instance.RemainCash += box.RewardCash;
				GameManager.Instance.CurrentExp += box.RewardExp;
				box.Remove();
				GameManager.Instance.RemainCash -= price;
				GameManager.Instance.SaveObtainMaskAndBox();
			}
			break;
		case 1:
			price = cashPrices[currentIndex];
			IAPManager.instance.BuyProductInt(currentIndex);
			break;
		case 2:
			break;
		}
	}

	public void OnClickInfo()
	{
		GameManager.Instance.Alert(ChallengeBox.InfoByLevel(LevelRecord.BestLevelCapped, currentIndex + 1));
	}
}
