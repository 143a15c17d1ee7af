using UnityEngine;

/// <summary>
/// The payment panel: OpenPanel shows it.
/// </summary>
public class PanelController : MonoBehaviour {
	public void OpenPanel() {
		gameObject.SetActive(true);
	}
}
