/*
 * Swallows a ball that enters its trigger and holds it out of sight at its own position. The ball
 * is thrown back into play when the mouse is released on the fugu or when the fugu's x passes 1500
 * or -1500. The object needs at least two BoxColliders in GetComponents order: the first catches
 * balls, and the second is the one enabled while holding. After a throw, Wait keeps the first
 * collider off for two seconds before restoring both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fugu : MonoBehaviour {

	public Animator animator;

	private List<BoxCollider> coliders;

	private bool isHolding;

	private GameObject eatenBall;


	void Start () {
		coliders = new List<BoxCollider> ();
		foreach (BoxCollider b in this.gameObject.GetComponents<BoxCollider>()) {
			coliders.Add (b);
		}
		coliders[1].enabled = false;
	}
		

	void OnTriggerEnter(Collider colider){
		if(colider.gameObject.tag=="ball" && !isHolding){
			eatenBall = colider.gameObject;
			// Making the ball kinematic and turning off its gravity lets Update place it each
			// frame; zero alpha hides it.
			eatenBall.gameObject.GetComponent<Rigidbody> ().useGravity = false;
			eatenBall.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			eatenBall.gameObject.GetComponent<Ball> ().eated = true;
            eatenBall.gameObject.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);

            animator.SetTrigger ("Eat");
			coliders [0].enabled = false;
			coliders [1].enabled = true;
			isHolding = true;
		}
	}

    void OnMouseUp()
    {
        ThrowBall();
    }
    private void ThrowBall()
    {
        if (isHolding)
        {
            animator.SetTrigger("Throw");
            eatenBall.GetComponent<Rigidbody>().isKinematic = false;
            eatenBall.GetComponent<Rigidbody>().useGravity = true;
            eatenBall.GetComponent<Ball>().eated = false;
            eatenBall.gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
            isHolding = false;
            // A ball released beyond the edge bounds is removed instead of being left in play.
            if (eatenBall.gameObject.transform.position.x >= 1500 || eatenBall.gameObject.transform.position.x <= -1500)
            {
                eatenBall.gameObject.GetComponent<Ball>().DestroyBall();
            }
            StartCoroutine(Wait());
        }
    }
	void Update () {
		if (isHolding && eatenBall.gameObject!=null) {
			eatenBall.transform.position = new Vector3 (this.gameObject.transform.position.x,this.gameObject.transform.position.y, eatenBall.transform.position.z);
		}
		if (this.gameObject.transform.position.x >= 1500 || this.gameObject.transform.position.x <= -1500) {
            ThrowBall();
		}
	}

	IEnumerator Wait(){
		yield return new WaitForSeconds(2f);
		coliders [0].enabled = true;
		coliders [1].enabled = false;
	}
}
