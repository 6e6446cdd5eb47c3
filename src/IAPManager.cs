/*
 * Sells six consumable cash products through Unity IAP and credits the bought amount. The single
 * instance registers the products and starts store initialization when it is created. Purchases
 * work only after OnInitialized has stored the controller.
 */
using UnityEngine;
using UnityEngine.Purchasing;

// Buys the shop's cash products through the store and grants the bought diamonds.
public class IAPManager : IStoreListener
{
	public static readonly IAPManager instance = new IAPManager();

	// The diamonds of each cash product, in the shop's order (ShopManager.cashPrices).
	private readonly int[] cashAmounts = { 1000, 5000, 10000, 20000, 50000, 90000 };
	private IStoreController controller;

	private IAPManager()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// Product IDs follow the cashAmounts index, so index 2 is "cash_2", worth 10000.
		for (int i = 0; i < cashAmounts.Length; i++)
			builder.AddProduct(ProductId(i), ProductType.Consumable);
		UnityPurchasing.Initialize(this, builder);
	}

	private static string ProductId(int index)
	{
		return "cash_" + index;
	}

	public void BuyProductInt(int index)
	{
		// Until the store reports ready, a purchase only shows an alert.
		if (controller == null)
		{
			GameManager.Instance.Alert(InitializationFailureReason.PurchasingUnavailable.ToString());
			return;
		}
		controller.InitiatePurchase(ProductId(index));
	}

	public void OnInitialized(IStoreController storeController, IExtensionProvider extensions)
	{
		controller = storeController;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("IAP OnInitializeFailed " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		for (int i = 0; i < cashAmounts.Length; i++)
		{
			if (e.purchasedProduct.definition.id == ProductId(i))
			{
				GameManager.Instance.RemainCash += cashAmounts[i];
				GameManager.Instance.StartSaveBuyCash(cashAmounts[i]);
			}
		}
		// Reported complete on every call, including one whose ID matches no product and so
		// credits nothing.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("IAP OnPurchaseFailed " + failureReason);
		GameManager.Instance.Alert(failureReason.ToString());
	}
}
