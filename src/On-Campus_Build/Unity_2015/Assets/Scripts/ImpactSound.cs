using UnityEngine;

public class ImpactSound : MonoBehaviour {
	private AudioSource aud; // Audiosource to make the sound
	public AudioClip clip; // Sound to make, using set one / 2015 reference causes lag

	void Start () {
		aud = GetComponent<AudioSource>(); // Get the audiosource component of the object
	}

	void OnCollisionEnter(Collision hit) {
		// Volume is the impact speed clamped to the range 0.5 to 1.5. For example, 0.8 gives 0.8
		// and 3 gives 1.5.
		if (hit.relativeVelocity.magnitude >= 0.5f) { // If the object is moving faster then 0.5
			// This blocks a retrigger only while playback is within its first 0.01 s.
			if (aud.time > 0.01f || !aud.isPlaying) { // If the sound file is past 0.01 seconds or not currently playing
				aud.pitch = Random.Range (0.75f, 0.95f); // Randomised pitch (Stops giant ears ringing noise which happens if the sound is played too quicly)
				aud.PlayOneShot (clip, Mathf.Clamp(hit.relativeVelocity.magnitude, 0.5f, 1.5f)); // Plays the sound with a volume modifier based on how fast the collision was
			}
		}
	}

	/// <summary>
	/// Stay fires every physics step, so it needs a higher speed of 2.5 and plays at full volume.
	/// </summary>
	void OnCollisionStay(Collision hit) { // Less harsh (Doesn't play as quick)
		if (hit.relativeVelocity.magnitude >= 2.5f) { // If collision speed above 2.5
			if (aud.time > 0.01f || !aud.isPlaying) { // If the sound file is past 0.01 seconds or not currently playing
				aud.pitch = Random.Range (0.75f, 0.95f); // Randomised pitch (Stops giant ears ringing noise which happens if the sound is played too quicly)
				aud.PlayOneShot (clip); // Plays the sound
			}
		}
	}
}
