using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Locking only goes one way: nothing in this class sets locked back to false.
/// </summary>
public class OvenLock : MonoBehaviour {

	public GameObject OvenDoor; // The oven door object
	public Sprite unlockedText; // The texture for the unlocked action text
	public Sprite lockedText; // The texture for the locked action text
	public Color unlockedColor; // The color for the unlocked action text
	public Color lockedColor; // The color for the locked action text
	public Image img; // The image component
	public bool locked; // If the cabinet is locked or not
	private PhotonView netView; // The photonview script reference

	// Use this for initialization
	void Start () {
		img = GetComponent<Image>(); // Sets the reference for the image component
		netView = GetComponent<PhotonView>(); // Sets the reference for the photonview script
	}

	/// <summary>
	/// When online, the lock is applied only when the RPC arrives, on this client as well.
	/// </summary>
	void Interact() { // When the player interacts with the lock
		if (PhotonNetwork.connected) // If photon is connected
			netView.RPC("RPCInteract", PhotonTargets.All); // Run function on all computers
		else
		{
			if (!locked) { // If the cabinet is not locked
				locked = true; // Lock it
				img.sprite = lockedText; // Change the action text image
				img.color = lockedColor; // Change the color of the action text
				OvenDoor.SendMessage("LockCabinet"); // Send the message to the oven door to lock
			}
		}
	}

	[PunRPC]
	void RPCInteract() // When the RPC is received
	{
		// The guard means repeated interactions send LockCabinet to the door at most once per
		// client.
		if (!locked) { // If the cabinet is not locked
			locked = true; // Lock it
			img.sprite = lockedText; // Change the action text image
			img.color = lockedColor; // Change the color of the action text
			OvenDoor.SendMessage("LockCabinet"); // Send the message to the oven door to lock
		}
	}
}
