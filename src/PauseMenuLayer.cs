/*
 * Drives the pause overlay. Show and Hide scale the title and three buttons in or out with iTween,
 * ignoring time scale so the tweens still run when Time.timeScale is zero. Start wires the three
 * button events. Resume returns the level to its Normal state. Replay and Menu start a scene
 * switch and shrink the overlay over the same 0.3 seconds.
 */
using UnityEngine;

public class PauseMenuLayer : MonoBehaviour {

	public OTTextSprite PausedText;
	public UIButton MenuButton;
	public UIButton ReplayButton;
	public UIButton ResumeButton;

	// Use this for initialization
	void Start() {
		ResumeButton.onClickButton += ResumeButton_onClickButton;
		ReplayButton.onClickButton += ReplayButton_onClickButton;
		MenuButton.onClickButton += MenuButton_onClickButton;
	}

	private void SoundButton_onClickButton(GameObject sender){

	}

	private void MenuButton_onClickButton(GameObject sender) {
		// Scenes Level901, Level902 and Level903 return to the Christmas scene; every other scene
		// returns to LevelSelect.
		if (Application.loadedLevelName == "Level901"
		    || Application.loadedLevelName == "Level902"
		    || Application.loadedLevelName == "Level903") {
			StartCoroutine(GameController.Instance.SwitchScene ("Christmas", true, 0.3f));
			HideEffect (0.3f);
		} else {
			StartCoroutine(GameController.Instance.SwitchScene ("LevelSelect", true, 0.3f));
			HideEffect (0.3f);
		}
	}

	private void ReplayButton_onClickButton(GameObject sender) {
		// Reloads the current scene by its name.
		StartCoroutine(GameController.Instance.SwitchScene(Application.loadedLevelName, true, 0.3f));
		HideEffect (0.3f);
	}

	private void ResumeButton_onClickButton(GameObject sender) {
		// Only the level state changes here; this handler does not call Hide.
		GameController.Instance.LevelController.ChangeState(LevelController.State.Normal);
	}

	public void Show(){
		iTween.ScaleTo(PausedText.gameObject, iTween.Hash(
			"ignoretimescale", true,
			"x", 1,
			"y", 1,
			"time", 0.2f,
			"easetype", iTween.EaseType.easeOutBack));
		iTween.ScaleTo(MenuButton.gameObject, iTween.Hash(
			"ignoretimescale", true,
			"x", 1,
			"y", 1,
			"time", 0.2f,
			"easetype", iTween.EaseType.easeOutBack));
		iTween.ScaleTo(ReplayButton.gameObject, iTween.Hash(
			"ignoretimescale", true,
			"x", 1,
			"y", 1,
			"time", 0.2f,
			"easetype", iTween.EaseType.easeOutBack));
		iTween.ScaleTo(ResumeButton.gameObject, iTween.Hash(
			"ignoretimescale", true,
			"x", 1,
			"y", 1,
			"time", 0.2f,
			"easetype", iTween.EaseType.easeOutBack));
	}

	public void Hide(){
		// Uses a quicker 0.1-second shrink than the 0.3 seconds used when leaving the scene.
		HideEffect (0.1f);
	}

	/// <summary>
	/// Scales all four elements to zero with easeInBack over the given time. The elements stay
	/// active and are only shrunk, which Show later reverses by scaling back to 1.
	/// </summary>
	void HideEffect(float time){
		iTween.ScaleTo(PausedText.gameObject, iTween.Hash(
			"ignoretimescale", true,
			"x", 0,
			"y", 0,
			"time", time,
			"easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo(MenuButton.gameObject, iTween.Hash(
			"ignoretimescale", true,
			"x", 0,
			"y", 0,
			"time", time,
			"easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo(ReplayButton.gameObject, iTween.Hash(
			"ignoretimescale", true,
			"x", 0,
			"y", 0,
			"time", time,
			"easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo(ResumeButton.gameObject, iTween.Hash(
			"ignoretimescale", true,
			"x", 0,
			"y", 0,
			"time", time,
			"easetype", iTween.EaseType.easeInBack));
	}
}
