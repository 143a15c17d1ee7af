using UnityEngine;

/// <summary>
/// Pops a ball container in with a 0.4-second tween and runs its particle system for its duration
/// plus start lifetime. It simulates the particles by hand with an unscaled delta, so they advance
/// regardless of time scale. The bonus sound clip is loaded once into a static field and shared by
/// all instances.
/// </summary>
public class ScoreBall : MonoBehaviour {

	public bool isVisible = false;
	public ParticleSystem particles;
	public GameObject ballContainer;

	bool isPlayingParticles = false;
	float particlesPlayTime = 0f;
	float particlesTimer = 0f;

	static AudioClip bonusClip;

	// Use this for initialization
	public void Start () {
		if (!bonusClip) {
			bonusClip = Resources.Load<AudioClip> ("Sound/Effects/Bonus");
			Debug.Log ("Load BONUS");
		}
	}
	
	public void Show () {
		
		iTween.ScaleTo(ballContainer, iTween.Hash(
			"ignoretimescale", true,
			"x", 1,
			"y", 1,
			"time", 0.4f,
			"easetype", iTween.EaseType.easeOutBack));

		isPlayingParticles = true;
		particlesPlayTime = particles.duration + particles.startLifetime;
		particlesTimer = Time.realtimeSinceStartup;
		isVisible = true;

		if (GameController.Instance.UserDataManager.SoundEffects && bonusClip) {
			AudioSource.PlayClipAtPoint(bonusClip, Vector2.zero, 1);
		}
	}

	public void Update(){

		if (isPlayingParticles) {
			// Once the window ends, simulation stops and the particles stay frozen in their last
			// state.
			if (Time.realtimeSinceStartup > particlesTimer + particlesPlayTime) {
				isPlayingParticles = false;
			}

			particles.Simulate( Utilities.realDeltaTime, false, false);
		}
	}
	
}
