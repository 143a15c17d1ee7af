/*
 * When the mouse is released over it, opens the Polish payment panel if the system language is
 * Polish, otherwise the English one.
 */
using UnityEngine;

public class BuyFullVersionButton : MonoBehaviour {
	public PanelController PaymantPanelController;
	public PanelController EngPaymentPanelController;

	void OnMouseUp()
	{
		Debug.Log ("Button Clicked");
		if(Application.systemLanguage == SystemLanguage.Polish)
			PaymantPanelController.OpenPanel();
		else EngPaymentPanelController.OpenPanel();
	}
		
}
