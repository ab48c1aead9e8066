using UnityEngine;
using System.Collections;

public class PowerOutlet : MonoBehaviour {
	public GameObject shockSound; // The sound for the baby getting shocked
	public GameObject explosion; // The explosion clip
	public PhotonView netView; // The photonview script reference for networking
	public GameObject coverPrefab;
	public bool covered;

	void Start() {
		netView = GetComponent<PhotonView>();
	}

	/// <summary>
	/// input[0] is the item name and input[1] is compared against "Baby". When online, both are
	/// sent as separate RPC arguments.
	/// </summary>
	IEnumerator UseInteract(string[] input) {
		if (PhotonNetwork.connected) { // If there is a online connection
			netView.RPC("RPCUseInteract", PhotonTargets.All, input[0], input[1]); // Play RPC on all computers
		} else {
			// The last 5 characters of the item name are dropped before comparing. Names shorter
			// than 5 characters throw ArgumentOutOfRangeException.
			if ((input[0].Substring(0, input[0].Length - 5)== "Fork" || input[0].Substring(0, input[0].Length - 5) == "Knife") && input [1] == "Baby" && !covered) { // When the fork or knife is used by the baby
				// covered is checked only before this wait.
				yield return new WaitForSeconds(0.25f); // Wait 0.25 seconds
				GameObject.Find("Baby").SendMessage("Shocked"); // Send a message to the baby that he got shocked
				Instantiate(shockSound, transform.position, transform.rotation); // Play shock sound
				Instantiate(explosion, transform.position, transform.rotation); // Play explosion clip
			}
			// Once covered, both branches are skipped for good. The object is also renamed.
			if (input[0].Substring(0, input[0].Length - 5) == "Power Outlet Covers" && !covered) {
				Instantiate(coverPrefab, transform.position, transform.rotation);
				covered = true;
				gameObject.name = "Power Outlet (Blocked)";
			}
		}
	}

	/// <summary>
	/// Mirrors the offline branch of UseInteract, with the two strings as separate arguments.
	/// </summary>
	[PunRPC]
	IEnumerator RPCUseInteract(string input1, string input2) { // Receiving RPC
		if ((input1.Substring(0, input1.Length - 5)== "Fork" || input1.Substring(0, input1.Length - 5) == "Knife") && input2 == "Baby" && !covered) { // When the fork or knife is used by the baby
				yield return new WaitForSeconds(0.25f); // Wait 0.25 seconds
				GameObject.Find("Baby").SendMessage("Shocked"); // Send a message to the baby that he got shocked
				Instantiate(shockSound, transform.position, transform.rotation); // Play shock sound
				Instantiate(explosion, transform.position, transform.rotation); // Play explosion clip
			}
			if (input1.Substring(0, input1.Length - 5) == "Power Outlet Covers" && !covered) {
				Instantiate(coverPrefab, transform.position, transform.rotation);
				covered = true;
				gameObject.name = "Power Outlet (Blocked)";
			}
    }
}
