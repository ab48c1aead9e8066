using UnityEngine;
using System.Collections;

/// <summary>
/// timer stores how far the tap is turned, from 0 to about 0.5 s. It persists between calls, so a
/// new turn starts from the current angle.
/// </summary>
public class Sink : MonoBehaviour {
	public GameObject particleSys; // The water system
	public bool state; // State of water on or off
	public float timer; // The timer for rotation
	public GameObject sinkSound; // The sound of the water
	public PhotonView netView; // The photonview script reference for networking

	void Start () {
		particleSys.GetComponent<ParticleSystem>().enableEmission = false; // Turn off emmision for the water
		netView = GetComponent<PhotonView>(); // Sets the photonview reference
	}

	IEnumerator Interact() { // When the player interacts with the object
		if (PhotonNetwork.connected) // If there is a online connection
			netView.RPC("RPCInteract", PhotonTargets.All); // Play RPC on all computers
		else
		{
			state = !state; // Changes the state to the oppisite of its current state

			if (state == true) { // If the state is on
				sinkSound.SetActive(true); // Turn the sink sound on
				particleSys.GetComponent<ParticleSystem>().enableEmission = true; // Turn the water on
				gameObject.tag = "Turn Off"; // Change the Interact tips to off
				// The loop also checks state, so a toggle during the turn ends this loop. At 90
				// degrees a second for 0.5 s, a full turn is about 45 degrees.
				while (timer < 0.5f && state == true) { // Continues for as long as it takes to reach 0.5 seconds / target value
					transform.RotateAround(transform.position, transform.forward, Time.deltaTime * -90); // Rotates it
					timer += Time.deltaTime; // Increses time by time since last frame (makes it so that the effect is active for a static amount of time)
					yield return null; // Returns the end frame
				}
			}

			if (state == false) { // If the state is off
				particleSys.GetComponent<ParticleSystem>().enableEmission = false; // Turns off the water
				gameObject.tag = "Turn On"; // Change Interact tips to on
				while (timer > 0 && state == false) { // Continues for as long as it takes to return to 0 rotation / current value
					transform.RotateAround(transform.position, transform.forward, Time.deltaTime * 90); // Rotates it
					timer -= Time.deltaTime; // Decreses time by time since last frame (makes it so that the effect is active for a static amount of time)
					yield return null; // Returns the end frame
				}
				// The sound stays on until the tap has turned back.
				sinkSound.SetActive(false); // Turn the sink sound off
			}
		}
	}

	/// <summary>
	/// Runs on every client and repeats the offline branch of Interact.
	/// </summary>
	[PunRPC]
	IEnumerator RPCInteract() { // Receiving RPC
		state = !state; // Changes the state to the oppisite of its current state

		if (state == true) { // If the state is on
			sinkSound.SetActive(true); // Turn the sink sound on
			particleSys.GetComponent<ParticleSystem>().enableEmission = true; // Turn the water on
			gameObject.tag = "Turn Off"; // Change the Interact tips to off
			while (timer < 0.5f && state == true) { // Continues for as long as it takes to reach 0.5 seconds / target value
				transform.RotateAround(transform.position, transform.forward, Time.deltaTime * -90); // Rotates it
				timer += Time.deltaTime; // Increses time by time since last frame (makes it so that the effect is active for a static amount of time)
				yield return null; // Returns the end frame
			}
		}

		if (state == false) { // If the state is off
			particleSys.GetComponent<ParticleSystem>().enableEmission = false; // Turns off the water
			gameObject.tag = "Turn On"; // Change Interact tips to on
			while (timer > 0 && state == false) { // Continues for as long as it takes to return to 0 rotation / current value
				transform.RotateAround(transform.position, transform.forward, Time.deltaTime * 90); // Rotates it
				timer -= Time.deltaTime; // Decreses time by time since last frame (makes it so that the effect is active for a static amount of time)
				yield return null; // Returns the end frame
			}
			sinkSound.SetActive(false); // Turn the sink sound off
		}
	}
}
