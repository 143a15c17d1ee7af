using UnityEngine;
using System.Collections;

/// <summary>
/// Destroys its own object about one second after the first Update.
/// </summary>
public class BallExplosion : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		StartCoroutine (WaitToDestroy ());
	}

	IEnumerator WaitToDestroy(){
		yield return new WaitForSeconds (1f);
		Destroy (gameObject);
	}
}
