/*
 * Doubles the rigidbody's velocity on every collision this object enters.
 */
using UnityEngine;

public class BouncyBall : MonoBehaviour {

	void OnCollisionEnter(Collision collision) 
	{
		GetComponent<Rigidbody>().velocity *= 2;
	}

	void Start () {

	}

	void Update () {
	
	}
}
