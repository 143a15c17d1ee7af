/*
 * Counts hits from objects named ExplodingBall or its clone and drops the stones and bird once
 * destroyCount reaches zero. The collision path shakes the stones and plays the shake sound only
 * while hits remain; the trigger path always shakes them, with no sound. A Wait coroutine then
 * waits two seconds before completing the mission, opening the summary and destroying the bird and
 * stones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Stones : MonoBehaviour {

    public GameObject stones;
    public GameObject bird;

    public AudioSource shake;
    public AudioSource destroy;

    public int destroyCount=3;

	void OnCollisionEnter (Collision collision) {
        // With the default of 3, the third hit brings the count to 0 and skips the shake, leaving
        // Update to start the fall.
        if (collision.gameObject.name == "ExplodingBall" || collision.gameObject.name == "ExplodingBall(Clone)") {
             destroyCount--;


             if (destroyCount >= 1)
             {
                 stones.GetComponent<Animator>().SetTrigger("Shake");
                 if (GameController.Instance.UserDataManager.SoundEffects)
                 {
                     shake.Play();
                 }
             }
           
        }
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "ExplodingBall" || other.gameObject.name == "ExplodingBall(Clone)")
        {
            destroyCount--;

            stones.GetComponent<Animator>().SetTrigger("Shake");
        }
    }
    /// <summary>
    /// Once destroyCount reaches zero the fall starts one Wait and Update turns itself off.
    /// </summary>
    void Update()
    {
        if (destroyCount <= 0)
        {
            if (GameController.Instance.UserDataManager.SoundEffects)
            {
                destroy.enabled = true;
            }
            // Disabling every child BoxCollider, this object's own included, stops further hits
            // from changing the count.
            foreach (BoxCollider b in this.gameObject.GetComponentsInChildren<BoxCollider>())
            {
                b.enabled = false;
            }
            stones.GetComponent<Animator>().SetTrigger("Fall");
           
            bird.GetComponentInChildren<Animator>().SetTrigger("Fall");
            StartCoroutine(Wait());
            // Disabling the component stops Update but not the Wait coroutine already running.
            enabled = false;
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2f);
        GameController.Instance.LevelController.MissionComplete = true;
        GameController.Instance.LevelController.ChangeState(LevelController.State.Summary);
        Destroy(bird);
        Destroy(stones);


    }
}
