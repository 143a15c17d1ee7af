/*
 * Holds three text sprite references set in the editor; no behaviour.
 */
using UnityEngine;

public class HighscoreRow : MonoBehaviour {
	public OTTextSprite posText, nickText, scoreText;
}
