/*
 * Turns a nut into a one-time bonus. A ball entering the trigger plays the first AudioSource,
 * reports bonusPoint through LevelController.OnBonus, optionally removes the ball, shrinks the nut
 * and both wings to zero over 0.3 seconds and spawns a copy of explodeAnimation. Update destroys
 * the object once the shrink is done and the hit sound has stopped, playing the second source's
 * clip at the origin. Until then it refires StartAnim on a random interval.
 */
using UnityEngine;

public class NutScript : MonoBehaviour {

    public GameObject explodeAnimation;
    private float timer;
    private float timeToStartAnim;
    private AudioSource audioSource;
    private AudioSource soundPoint;

    public GameObject NutGO;
    public GameObject WingLeftGO;
    public GameObject WingRightGO;
    public int bonusPoint = 50;
    public float labelWaitTime = 0.5f;
    public Color labelColor = Color.white;
    public bool destroyBall = true;
    private Ball ball;
    // Use this for initialization
    void Start () {
        // Requires two AudioSources, taken in GetComponents order: the hit sound first and the
        // point sound second.
        audioSource = GetComponents<AudioSource> ()[0];
        soundPoint = GetComponents<AudioSource>()[1];
        // A delay from 0 to 1.1 seconds, drawn once and reused for every later StartAnim cycle.
        timeToStartAnim = Random.Range(0f, 1.0F+0.1f);
	
	}
	
	// Update is called once per frame
	void Update () {
        // Tests for an x scale of exactly 0, the tween's end value, and waits for the hit sound so
        // that Destroy does not cut it off.
        if (NutGO.transform.localScale.x == 0 && !audioSource.isPlaying)
        {
            Debug.Log("CDestroy");
            if (GameController.Instance.UserDataManager.SoundEffects)
            {
                AudioSource.PlayClipAtPoint(soundPoint.clip, Vector3.zero);
            }
            Destroy(this.gameObject);
            
        }


        timer  += Time.deltaTime;
        if(timer>=timeToStartAnim){
            this.gameObject.GetComponent<Animator>().SetTrigger("StartAnim");
            timer=0;
		}
	}

	void OnTriggerEnter(Collider colider){
		if(colider.gameObject.tag.Equals("ball")){
			ball = colider.gameObject.GetComponent<Ball>();
			if (audioSource && GameController.Instance.UserDataManager.SoundEffects) {
				audioSource.Play ();
			}
            GameController.Instance.LevelController.OnBonus(bonusPoint,ball, NutGO.transform.position, labelWaitTime, labelColor);
            if (destroyBall)
            {
                colider.gameObject.GetComponent<Ball>().DestroyBall();
            }
            iTween.ScaleTo(NutGO, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
            iTween.ScaleTo(WingLeftGO, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
            iTween.ScaleTo(WingRightGO, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
           
            GameObject explode = Instantiate(explodeAnimation, explodeAnimation.transform.position, Quaternion.Euler(Vector3.zero));
            explode.SetActive(true);
            Debug.Log("Collider Enter");
        }
    }
}
