using UnityEngine;

/// <summary>
/// Holds no logic; it is empty in both methods.
/// </summary>
public class TentacleSprite : MonoBehaviour {
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
