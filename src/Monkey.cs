/*
 * Replaces a ball that enters the trigger with three new ones. It plays the Hit animation and this
 * object's sound, removes the ball, then spawns ballPrefabs 0, 1 and 2 at exits 0, 1 and 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class Monkey : MonoBehaviour {

    public GameObject animatorObject;
    public List<GameObject> ballPrefabs;

    public List<GameObject> exits;

    Animator animator;
    // Use this for initialization
    void Start () {

        // The Animator lives on a separate object, animatorObject, not on this one.
        animator = animatorObject.GetComponent<Animator>();
    }
	
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "ball")
        {
            animator.SetTrigger("Hit");
            other.gameObject.GetComponent<Ball>().DestroyBall();
            GetComponent<AudioSource>().Play();
            GameObject ballInstance = Instantiate(ballPrefabs[0], exits[0].gameObject.transform.position, Quaternion.Euler(exits[0].gameObject.transform.right));
            // Each spawned ball is pushed along its exit's right axis with a force of 1000; both
            // lists need at least three entries.
            ballInstance.GetComponent<Rigidbody>().AddForce(exits[0].gameObject.transform.right * 1000);
            GameObject ballInstance1 = Instantiate(ballPrefabs[1], exits[1].gameObject.transform.position, Quaternion.Euler(exits[1].gameObject.transform.right));
            ballInstance1.GetComponent<Rigidbody>().AddForce(exits[1].gameObject.transform.right * 1000);

            GameObject ballInstance2 = Instantiate(ballPrefabs[2], exits[2].gameObject.transform.position, Quaternion.Euler(exits[2].gameObject.transform.right));
            ballInstance2.GetComponent<Rigidbody>().AddForce(exits[2].gameObject.transform.right * 1000);
        }
    }
}
