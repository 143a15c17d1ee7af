using UnityEngine;

/// <summary>
/// Runs one drawn chalk segment through a state machine. StartDrawing anchors it at the cursor, and
/// LocalUpdate stretches and rotates it toward the cursor while drawing. EndDrawing turns on its
/// collider. The segment hides itself after timeActiveSegment seconds or, once a ball hits it,
/// after the shorter deactivation time. The owner must call LocalUpdate each frame. Start builds a
/// physic material from the public friction and bounce fields and expects at least three
/// AudioSource components, ordered as start, end and collision.
/// </summary>
public class Segment : MonoBehaviour {

	public enum State{
		Start,
		Hidden,
		Draw,
		Active,
		Deactivating
	};

	public OTSprite sprite;
	private float timer = 0;
	public State currentState;
	private Vector2 firstPosition;

	public PhysicMaterialCombine frictionCombine;

	public float maxSize = 653f;

	public float timeActiveSegment = 2;
	public float timeDeactivatingSegment = 0.2f;
	private float timeDraw = 0.1f;


	//физические параметры
	public float dynamicFriction = 0.7f;
	public float staticFriction = 0.7f;
	public float bounciness = 0.8f;
	public PhysicMaterialCombine bounceCombine = PhysicMaterialCombine.Multiply;

	AudioSource audioChalkStart;
	AudioSource audioChalkEnd;
	AudioSource audioCollision;

	private float elapsedTimeDraw = 0;

	private float lastLength = 0;

	// Use this for initialization
	void Start () {

		audioChalkStart = gameObject.GetComponents<AudioSource> () [0];
		audioChalkEnd = gameObject.GetComponents<AudioSource> () [1];
		audioCollision = gameObject.GetComponents<AudioSource> () [2];

		if (maxSize <= 0)
			maxSize = 400;

		//создаем физматериал сегмента
		PhysicMaterial material = new PhysicMaterial ("material");
		material.dynamicFriction = dynamicFriction;
		material.staticFriction = staticFriction;
		material.bounciness = bounciness;
		material.frictionCombine = frictionCombine;
		material.bounceCombine = bounceCombine;
		((BoxCollider)gameObject.GetComponent ("BoxCollider")).material = material;
		Hide ();
	}

	public void StartDrawing() {		
			
			if (audioChalkStart != null && GameController.Instance.UserDataManager.SoundEffects) {
				audioChalkStart.Play ();
			}
		currentState = State.Draw;
		sprite.visible = true;
		sprite.GetComponent<Collider> ().enabled = false;
		sprite.frameIndex = 0;
		sprite.position = OT.view.mouseWorldPosition;
		firstPosition = OT.view.mouseWorldPosition;
	}
	
	public void EndDrawing() {
		currentState = State.Active;
		timer = 0;
		sprite.frameIndex = 1;
		sprite.GetComponent<Collider> ().enabled = true;
	}
	
	public void Deactivate() {
		// The guard keeps repeated ball hits from restarting the deactivation timer.
		if (currentState != State.Deactivating) {
			timer = 0;
 			currentState = State.Deactivating;
		}
	}

	public void Hide(){
		if (currentState != State.Hidden)
		{
			currentState = State.Hidden;
			sprite.visible = false;
			sprite.GetComponent<Collider>().enabled = false;
		}
	}

	public void LocalUpdate(){

		if(currentState == State.Active){
			timer += Time.deltaTime;
			
			if(timer >= timeActiveSegment){
				Hide();
			}
		}else if(currentState == State.Deactivating){
			timer += Time.deltaTime;

			if(timer >= timeDeactivatingSegment){
				Hide();
			}
		}else if(currentState == State.Draw){

			elapsedTimeDraw += Time.deltaTime;

			float length = Mathf.Abs((firstPosition - OT.view.mouseWorldPosition).magnitude);

			// Speed is sampled every 0.1 seconds. A length change of 5 or more units in that time
			// starts the drawing sound if it is not already playing.
			if(elapsedTimeDraw >= timeDraw){
				elapsedTimeDraw = 0;

				//check segment move speed

				float speed = Mathf.Abs(length - lastLength);

				lastLength = length;

				if(speed >= 5){
					if(audioChalkEnd != null && GameController.Instance.UserDataManager.SoundEffects && !audioChalkEnd.isPlaying){
						audioChalkEnd.Play ();
					}
				}else{
					
					if (audioChalkEnd != null && currentState != State.Draw && audioChalkEnd.isPlaying)
						audioChalkEnd.Stop ();
				}
			}

			sprite.size = new Vector2(length, sprite.size.y);

			// Texture scale tracks length against 653 units and caps at 1, so a short segment
			// shows part of the texture instead of squeezing all of it. For example, a length of
			// 326.5 gives 0.5.
			float textureScale = length / 653;

			if(textureScale > 1)
				textureScale = 1;

			sprite.material.mainTextureScale = new Vector2(textureScale, 1);

			// The clamp comes after the texture scale, which still uses the unclamped length.
			if(sprite.size.x >= maxSize){
				sprite.size = new Vector2(maxSize, sprite.size.y);
			}	
			if (sprite.size.x >= 10)
				sprite.rotation = Utilities.RotateAngle(firstPosition, OT.view.mouseWorldPosition);
		}

		// Stops the drawing sound as soon as the segment leaves the Draw state.
		if (currentState != State.Draw && audioChalkEnd != null && audioChalkEnd.isPlaying)
						audioChalkEnd.Stop ();
	}

	void OnCollisionEnter(Collision collision) {

		if (collision.gameObject.tag.Equals ("ball")) {
			Deactivate ();
			
			
			if (audioCollision != null && GameController.Instance.UserDataManager.SoundEffects) {
				// Volume scales with ball speed. For example, a speed of 250 gives 0.5, and speeds
				// of 500 or more reach the full volume of 1.
				audioCollision.volume = Mathf.Abs(collision.gameObject.GetComponent<Rigidbody> ().velocity.magnitude)/500;
				audioCollision.Play ();
			}
		}
	}
}
