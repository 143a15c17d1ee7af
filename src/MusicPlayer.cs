using UnityEngine;

/// <summary>
/// The component of the object named MusicPlayer: plays one looping track from Resources/Music.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour {
	private bool isEnabled = true;
	private float fadeSpeed;

	private AudioSource Source {
		get { return GetComponent<AudioSource>(); }
	}

	/// <summary>
	/// False silences the music and true resumes it; the track keeps its place either way.
	/// </summary>
	public bool Enabled {
		get { return isEnabled; }
		set {
			isEnabled = value;
			Source.mute = !value;
		}
	}

	/// <summary>
	/// Plays the track; the same track, already playing, goes on without a restart.
	/// </summary>
	public void Play(string track) {
		if(Source.isPlaying && fadeSpeed == 0 && Source.clip != null && Source.clip.name == track)
			return;

		fadeSpeed = 0;
		Source.clip = Resources.Load<AudioClip>("Music/" + track);
		Source.loop = true;
		Source.volume = 1;
		Source.Play();
	}

	/// <summary>
	/// Fades the track out over fadeTime seconds of real time, then stops it; 0 stops it at once.
	/// </summary>
	public void Stop(float fadeTime) {
		if(fadeTime <= 0) {
			Source.Stop();
			fadeSpeed = 0;
		}
		else {
			fadeSpeed = Source.volume / fadeTime;
		}
	}

	void Update() {
		if(fadeSpeed > 0) {
			Source.volume -= fadeSpeed * Time.unscaledDeltaTime;
			if(Source.volume <= 0) {
				Source.Stop();
				fadeSpeed = 0;
			}
		}
	}
}
