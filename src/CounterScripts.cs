using UnityEngine;

public class CounterScripts : MonoBehaviour {
	public OTTextSprite textSprite;
	public int pointsCount;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies pointsCount into the text every frame, so other scripts only need to set the
		// field.
		textSprite.text = pointsCount.ToString();
	}
}
