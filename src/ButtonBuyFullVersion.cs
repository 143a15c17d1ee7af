/*
 * Shows this buy button unless the FullVersion preference holds one specific stored value. A
 * missing key reads as 0, so the button stays visible.
 */
using UnityEngine;

public class ButtonBuyFullVersion : MonoBehaviour {
	// Use this for initialization
	void Start () {

		GameDataManager gameDataManager = GameController.Instance.GameDataManager;
		UserDataManager userDataManager = GameController.Instance.UserDataManager;
		// Falls back to null when there are no chapters; the level read here is only logged.
		ChapterData chapterDataFirstItem = gameDataManager.ChapterDataList.Count > 0 ? gameDataManager.ChapterDataList [0] : null;
		int firstLevel = userDataManager.GetLevelReached (chapterDataFirstItem);
		Debug.Log (firstLevel);
		if (PlayerPrefs.GetFloat ("FullVersion") != 0.5241f) {
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
	}
}
