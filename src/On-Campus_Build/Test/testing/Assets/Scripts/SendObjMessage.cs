using UnityEngine;

/// <summary>
/// The same message is sent on both enter and exit. The target gets one call per crossing, not a
/// separate on and off.
/// </summary>
public class SendObjMessage : MonoBehaviour { // Sends a message to the object when the baby walks in and out of the trigger
	public GameObject obj; // The object to send the message to 
	public string message; // The message to send
	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other) { // When something enters the trigger
		// Only an exact name match of "Baby" counts.
		if (other.transform.gameObject.name == "Baby") // If the thing that enters it is the baby
			obj.SendMessage(message); // Send the message to the object
	}

	void OnTriggerExit(Collider other) { // When something exits the trigger
		if (other.transform.gameObject.name == "Baby") // If the thing that exits it is the baby
			obj.SendMessage(message); // Send the message to the object
	}
}
