using UnityEngine;

/// <summary>
/// Hands purchases to the app store's billing service and records the full version, under the
/// marker that GameController.IsGamePurchased reads, only when the store confirms it.
/// </summary>
public static class PurchaseStoreController {
	public static string inAppFullVersionID = "full_version";

	public static void BuyProductID(string productId) {
		BillingService.Purchase(productId, OnPurchaseResult);
	}

	static void OnPurchaseResult(string productId, bool confirmed) {
		Debug.Log("Purchase " + productId + ": " + (confirmed ? "confirmed" : "not confirmed"));
		if(confirmed && productId == inAppFullVersionID) {
			PlayerPrefs.SetFloat("FullVersion", 0.5241f);
			PlayerPrefs.Save();
		}
	}
}
