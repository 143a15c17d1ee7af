using UnityEngine;

/// <summary>
/// Placeholder for the in-app purchase scene controller that GameController can hold; purchases go
/// through PurchaseStoreController.
/// </summary>
public class IAPController : MonoBehaviour {
}
