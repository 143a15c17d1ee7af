/*
 * Pulls each rigidbody inside the trigger toward this object's centre with a force equal to the
 * offset times amount.
 */
using UnityEngine;

public class GravityField : MonoBehaviour {
	public int amount=5;  
	void OnTriggerStay(Collider other){
		if (other.attachedRigidbody) {
			Vector3 direction = -(other.attachedRigidbody.transform.position - this.transform.position);
			other.attachedRigidbody.AddForce (direction * amount);
		}
	}
}
