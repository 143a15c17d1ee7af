using UnityEngine;

/// <summary>
/// A clickable sprite: raises onClickButton with its own GameObject when it is clicked.
/// </summary>
public class UIButton : MonoBehaviour {
	public event GameObjectDelegate onClickButton;

	void OnMouseUpAsButton() {
		if(onClickButton != null)
			onClickButton(gameObject);
	}
}
