/*
 * Toggles a tub faucet: turning it on enables the sound object and particle emission, messages
 * `water`, and rotates the handle. Turning it off reverses each step, deactivating the sound once
 * the handle is back. Online, Interact broadcasts RPCInteract; offline, it runs the same steps
 * itself. Interact returns an IEnumerator, so its offline animation runs only when it is started
 * as a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TubHandle : MonoBehaviour
{
	public GameObject particleSys;
	public bool state;
	public float timer;
	public GameObject sinkSound;
	public GameObject water;
	public PhotonView netView;
	
	public void  Start (){
		// Emission starts disabled, matching the initial off state.
		particleSys.GetComponent<ParticleSystem>().enableEmission = false;
		netView = GetComponent<PhotonView>();
	}
	
	public IEnumerator Interact ()
	{
		if (PhotonNetwork.connected)
			netView.RPC ("RPCInteract", PhotonTargets.All);
		else{
			state = !state;
			if (state)
			{
                sinkSound.SetActive(true);
                particleSys.GetComponent<ParticleSystem>().enableEmission = true;
				// The tag is set to the opposite action each time the state changes.
				gameObject.tag = "Turn Off";
		
				water.SendMessage("Interact");
				// Turns at -90 deg/s for up to 0.5 s, about 45 degrees; the shared `timer` makes a
				// reversal undo only the angle actually turned.
				while (timer < 0.5f && state)
				{
					transform.RotateAround (transform.position, transform.right, Time.deltaTime * -90);
					timer += Time.deltaTime;
					yield return null;
				}
			}
			// This is a separate `if`, not an `else`, so a coroutine whose on-loop ended because
			// `state` flipped falls through into the off steps.
			if (!state)
			{
				particleSys.GetComponent<ParticleSystem>().enableEmission = false;
				gameObject.tag = "Turn On";
				water.SendMessage("Interact");
				// Rotates back at 90 deg/s until `timer` returns to 0, then the sound object is
				// deactivated.
				while (timer > 0 && !state)
				{
					transform.RotateAround (transform.position, transform.right, Time.deltaTime * 90);
					timer -= Time.deltaTime;
					yield return null;
				}
                sinkSound.SetActive(false);
			}
		}
	}
	
	[PunRPC]
	public IEnumerator RPCInteract ()
	{
		// Same toggle as the offline branch of Interact, run on every client that receives the
		// broadcast.
		state = !state;
		if (state)
		{
			sinkSound.SetActive(true);
			particleSys.GetComponent<ParticleSystem>().enableEmission = true;
			gameObject.tag = "Turn Off";
		
			water.SendMessage("Interact");
			// The handle turns while `timer` is below 0.5; a toggle that flips `state` ends the
			// loop early.
			while (timer < 0.5f && state)
			{
				transform.RotateAround (transform.position, transform.right, Time.deltaTime * -90);
				timer += Time.deltaTime;
				yield return null;
			}
		}
		if (!state)
		{
			particleSys.GetComponent<ParticleSystem>().enableEmission = false;
			gameObject.tag = "Turn On";
			water.SendMessage("Interact");
			// Unwinds the handle by the time actually spent turning on, then silences the sound.
			while (timer > 0 && !state)
			{
				transform.RotateAround (transform.position, transform.right, Time.deltaTime * 90);
				timer -= Time.deltaTime;
				yield return null;
			}
			sinkSound.SetActive(false);
		}
	}
}
