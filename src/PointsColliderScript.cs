using UnityEngine; 
using System.Collections.Generic;

 /// <summary>
 /// Pipe scoring zone: a ball that enters through a trigger or collision is reported for scoring
 /// and may then be destroyed.
 /// </summary>
 public class PointsColliderScript : MonoBehaviour { 

public bool useExplosionSprite = false;

	/*
	 * Are the shells used?
	 */
	public bool isRandom = false;

	/*
	 * Calculated random multiplier
	 */
	public float randomBallModificator = 0;

	/*
	 * how long must delay before Animate ScoreLabel?
	 */
	public float labelWaitTime = 0;

	/*
	  * true if ball have entered  pipe role?
	  */ 
	 public bool isBallEnter = false; 
 
	/*
	* set type thrown into the pipe of a ball
	*/
	public Ball.Type ballEnterType; 
 
	/*
	* set role of balls that will be destroyed
	*/
	public bool destroyBall = true; 
 
	/*
	* Min ramdom with decimal value
	*/
	public float wrongBallModificator = 0.5f; 
 
	/*
	* Max ramdom with decimal value
	*/
	public float correctBallModificator = 1.0f; 
 
	/*
	* sound entered in the pipe of a ball
	*/
	protected AudioSource soundEnter; 
 
	/*
	* Correct score sound
	*/
	protected AudioSource soundPoint; 
 
	/*
	* Color of scoreLabel
	*/
	public Color labelColor = Color.white; 
 
	/*
	 *  Valid bowls that can release points from the balls 
	*/
	public List<Ball.Type> acceptBalls; 
 
	// Use this for initialization 
	void Start() { 
 		
 
		// The first AudioSource is the enter sound and the optional second one is the point sound.
		if (GetComponent<AudioSource>() != null){ 
			soundEnter = gameObject.GetComponents<AudioSource>()[0];
			
			if (gameObject.GetComponents<AudioSource>().Length > 1){
					soundPoint = gameObject.GetComponents<AudioSource>()[1];
			}
		} 
	} 
 
	// Update is called once per frame 
	void Update() { 
		 
		//Calculated the random multiplier constantly
		randomBallModificator = Random.Range (wrongBallModificator, correctBallModificator); 
	} 
 
	/*
	 * Collider event trigger of balls hitting the pipe
	 */
	protected virtual void OnTriggerEnter(Collider colider){
		if (colider.gameObject.tag.Equals ("ball")) { 
			isBallEnter = true;
			ballEnterType = colider.gameObject.GetComponent<Ball>().ballType;
			
			if (soundPoint != null && GameController.Instance.UserDataManager.SoundEffects) {
				soundPoint.Play ();
			}
			
			
			
			// Scoring is reported before the ball is destroyed, while the Ball component can still
			// be read.
			GameController.Instance.LevelController.OnPointsChange (colider.GetComponent<Ball> (), this, labelWaitTime, labelColor);
			
			//Will remove ball?
			if (destroyBall) {
				if (useExplosionSprite){
					colider.gameObject.GetComponent<Ball>().InstantiateExplosion();
				}
					
				colider.GetComponent<Ball> ().DestroyBall ();
 			} 				 
		}
	}

	/*
	 * Collision event pipeline balls hitting
	 */
	protected virtual void OnCollisionEnter(Collision collision) { 
		if (collision.gameObject.tag.Equals ("ball")) { 
			
			
			//pipe teams play sounds?
			if (soundPoint != null && GameController.Instance.UserDataManager.SoundEffects) {
				soundPoint.Play ();
			}
			
			
 			GameController.Instance.LevelController.OnPointsChange (collision.gameObject.GetComponent<Ball> (), this, labelWaitTime, labelColor);
			
 			//Will remove ball?
			if (destroyBall) {
				
				if (useExplosionSprite){
					collision.gameObject.GetComponent<Ball>().InstantiateExplosion();
				}
				
 				collision.gameObject.GetComponent<Ball> ().DestroyBall ();
			} 			
		} 
	} 
} 
