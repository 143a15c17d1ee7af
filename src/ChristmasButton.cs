/*
 * Shows sprite 0 only when both Christmas preference keys hold specific stored values, otherwise
 * sprite 1. The check runs in Awake and again every frame, so a change to either key shows at
 * once. ButtonSprites needs at least two entries.
 */
using UnityEngine;

public class ChristmasButton : MonoBehaviour {

	public Sprite[] ButtonSprites;

	public bool ClearPlayerPrefs = false;


	void Awake(){
		// When enabled in the inspector, deletes every saved PlayerPrefs key before the check.
		if (ClearPlayerPrefs) {
			PlayerPrefs.DeleteAll ();
		}
		if ((PlayerPrefs.GetFloat ("XmasLevelRate", 0) == 0.221194f)&&
			(PlayerPrefs.GetFloat ("XmasLevelFb", 0) == 0.941122f)) {
			gameObject.GetComponent<SpriteRenderer>().sprite = ButtonSprites [0];
		} else
			gameObject.GetComponent<SpriteRenderer>().sprite = ButtonSprites [1];


	}

	void Update(){

		if ((PlayerPrefs.GetFloat ("XmasLevelRate", 0) == 0.221194f)&&
			(PlayerPrefs.GetFloat ("XmasLevelFb", 0) == 0.941122f)) {
			gameObject.GetComponent<SpriteRenderer>().sprite = ButtonSprites [0];
		} else
			gameObject.GetComponent<SpriteRenderer>().sprite = ButtonSprites [1];
	}
}
