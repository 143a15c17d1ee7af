/*
 * Button handler that starts the in-app purchase of the full-version product.
 */
using UnityEngine;

public class BuyFullVersion : MonoBehaviour {

	public void ButtonPressed()
	{
		Debug.Log ("Button Clicked");
		PurchaseStoreController.BuyProductID (PurchaseStoreController.inAppFullVersionID);
	}
}
