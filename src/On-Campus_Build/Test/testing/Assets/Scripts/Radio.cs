using UnityEngine;

/// <summary>
/// state true means muted. The tag names the next action in the interact tip, so muted shows "Turn
/// On".
/// </summary>
public class Radio : MonoBehaviour {
	public AudioSource aud; // The audiosource playing the radio
	public bool state; // State of the radio muted or not
	public PhotonView netView; // The photonview script reference for networking

	void Start () {
		aud = GetComponent<AudioSource>(); // Sets the audiosource reference
		netView = GetComponent<PhotonView>(); // Sets the photonview reference
	}

	/// <summary>
	/// When online, state flips only in RPCInteract. That runs on every client, the sender
	/// included.
	/// </summary>
	void Interact() { // When the player interacts with the object
		if (PhotonNetwork.connected) // If there is a online connection
			netView.RPC("RPCInteract", PhotonTargets.All); // Play RPC on all computers
		else
		{
			state = !state; // Changes the state to the oppisite of its current state

			if (state) { // If the radio is muted
				aud.mute = true; // Mute the sound
				gameObject.tag = "Turn On"; // Change the Interact tips to on
			} else { // If the radio is playing
				aud.mute = false; // Unmute the sound
				gameObject.tag = "Turn Off"; // Change the Interact tips to off
			}
		}
	}

	[PunRPC]
	void RPCInteract() { // Receiving RPC
		state = !state; // Changes the state to the oppisite of its current state

		if (state) { // If the radio is muted
			aud.mute = true; // Mute the sound
			gameObject.tag = "Turn On"; // Change the Interact tips to on
		} else { // If the radio is playing
			aud.mute = false; // Unmute the sound
			gameObject.tag = "Turn Off"; // Change the Interact tips to off
		}
	}
}
