/*
 * Counts ball hits, by collision or by trigger, passing the count to animatorMain as LowDown and
 * closing the second animator; a hit counts only when both animators are assigned.
 */
using UnityEngine;

public class ForestBird : MonoBehaviour {

	public Animator animatorMain;
	public Animator animator;
	private int lowDown;
	void OnCollisionEnter( Collision collision){
		if(collision.gameObject.tag=="ball" && animatorMain!=null && animator!=null){
			lowDown++;
			animatorMain.SetInteger ("LowDown", lowDown);
			animator.SetTrigger ("Close");
			animator.SetBool ("Open", false);
		}
	}


	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag=="ball" && animatorMain!=null && animator!=null){
			lowDown++;
			animatorMain.SetInteger ("LowDown", lowDown);
			animator.SetTrigger ("Close");
			animator.SetBool ("Open", false);
		}
	}

    void Update()
    {
        // From the fifth hit on, every frame marks the mission complete and zeroes the level time.
        if (lowDown >= 5)
        {
            GameController.Instance.LevelController.MissionComplete = true;
            GameController.Instance.LevelController.levelTime = 0;
        }
    }
}
