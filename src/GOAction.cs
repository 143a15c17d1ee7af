/*
 * Drives an animator parameter named triggerName, firing it as a trigger when isTriger is set or
 * setting it to true as a bool otherwise. With isCollisionEnterOrTouch set, ball collisions and
 * trigger entries drive it. When it is cleared, a mouse press drives it instead and may also play
 * this object's AudioSource. An object named Nut also fades objectToDestroy after a ball enters
 * its trigger and destroys it once faded.
 */
using UnityEngine;

public class GOAction : MonoBehaviour {
	public Animator animator;
    public GameObject objectToDestroy;

    private bool startFadeOut = false;
    public bool playSound;
	public string triggerName="Action";
	public bool isTriger=true;
	public bool isCollisionEnterOrTouch=true;

	void OnCollisionEnter (Collision collision) {
		if(isCollisionEnterOrTouch && collision.gameObject.tag=="ball" && animator!=null){
			if (isTriger) {
				animator.SetTrigger (triggerName);
			} else {
				animator.SetBool (triggerName, true);
			}
		}
    }

	void OnTriggerEnter(Collider other){
		if(isCollisionEnterOrTouch && other.gameObject.tag=="ball" && animator!=null){
			if (isTriger) {
				animator.SetTrigger (triggerName);
			} else {
				animator.SetBool (triggerName, true);
			}
        }
        if (this.gameObject.name == "Nut" && other.gameObject.tag == "ball")
        {
            startFadeOut = true;
        }

    }

	void OnMouseDown(){
		if (!isCollisionEnterOrTouch && animator) {
			if (isTriger) {
				animator.SetTrigger (triggerName);
			} else {
				animator.SetBool (triggerName, true);
			}
			if (playSound && this.gameObject.GetComponent<AudioSource>() && GameController.Instance.UserDataManager.SoundEffects) {
				this.gameObject.GetComponent<AudioSource> ().Play ();
			}
		}
	}
    void Update()
    {
        if (this.gameObject.name == "Nut")
        {
            if (startFadeOut && objectToDestroy)
            {
                // Alpha drops by 0.005 per frame, not per second, so a fade from 1 takes 200
                // frames.
                objectToDestroy.GetComponent<OTTextSprite>().alpha -= 0.005f;
                objectToDestroy.GetComponentInChildren<SpriteRenderer>().color += new Color(0, 0, 0, -0.005f);
            }

            if (objectToDestroy)
            {
                // Only the OTTextSprite alpha decides when the object is destroyed.
                if (objectToDestroy.GetComponent<OTTextSprite>().alpha <= 0)
                {
                    Destroy(objectToDestroy);
                    startFadeOut = false;
                }
            }

        }
    }
}
