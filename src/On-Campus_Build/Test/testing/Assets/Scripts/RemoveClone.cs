using UnityEngine;

public class RemoveClone : MonoBehaviour {

	void Start () {
		// Cuts off the last 7 characters, the length of "(Clone)". A name shorter than 7
		// characters throws.
		gameObject.name = gameObject.name.Substring(0, gameObject.name.Length - 7); // Removes the "(Clone)" from the object name
	}
}
