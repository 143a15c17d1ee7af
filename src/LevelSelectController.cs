using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level select scene: the scene gives one button a level, in the order of the levels of its
/// chapters. A reached level opens on a click; Escape goes back to the main menu.
/// </summary>
public class LevelSelectController : MonoBehaviour, IController {
	public List<UIButton> levelButtons;

	private List<LevelData> levels = new List<LevelData>();
	private List<int> levelChapterIndex = new List<int>();

	void Start() {
		Report();

		List<ChapterData> chapters = Chapters();
		for(int i = 0; i < chapters.Count; i++) {
			foreach(LevelData level in chapters[i].LevelDataList) {
				levels.Add(level);
				levelChapterIndex.Add(i);
			}
		}

		foreach(UIButton button in levelButtons)
			button.onClickButton += LevelButton_onClickButton;
	}

	protected virtual void Report() {
		GameController.Instance.ReportController(this);
	}

	protected virtual List<ChapterData> Chapters() {
		return GameController.Instance.GameDataManager.ChapterDataList;
	}

	public void GameUpdate() {
		if(Input.GetKeyUp(KeyCode.Escape))
			GameController.Instance.SwitchScene("MainMenu", true);
	}

	void LevelButton_onClickButton(GameObject sender) {
		int index = levelButtons.FindIndex(x => x.gameObject == sender);
		if(index < levels.Count && IsReached(levelChapterIndex[index], levels[index]))
			GameController.Instance.SwitchScene("Level" + levels[index].ID, true);
	}

	/// <summary>
	/// A level is reached when its chapter's index is at most ChapterReached and its ID at most the
	/// chapter's level reached, and it is not shut until the game is purchased.
	/// </summary>
	bool IsReached(int chapterIndex, LevelData level) {
		UserDataManager userDataManager = GameController.Instance.UserDataManager;

		if(IsShutUntilPurchased(level))
			return false;

		return chapterIndex <= userDataManager.ChapterReached && level.ID <= userDataManager.GetLevelReached(Chapters()[chapterIndex]);
	}

	/// <summary>
	/// An unpurchased InAppPurchase build opens nothing after the last free level.
	/// </summary>
	protected virtual bool IsShutUntilPurchased(LevelData level) {
		return GameController.GameType == GameController.eGameVersion.InAppPurchase && !GameController.IsGamePurchased() && level.ID > GameController.Instance.lastFreeLevelID;
	}
}
