using UnityEngine;

/// <summary>
/// The first scene's controller: reports itself, then switches to the main menu after a short delay.
/// </summary>
public class SplashScreenController : MonoBehaviour, IController {
	public float showTime = 2f;

	void Start() {
		GameController.Instance.ReportController(this);
		StartCoroutine(GameController.Instance.SwitchScene("MainMenu", false, showTime));
	}

	public void GameUpdate() {
	}
}
