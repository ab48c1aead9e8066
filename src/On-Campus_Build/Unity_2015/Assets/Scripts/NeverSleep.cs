using UnityEngine;
using UnityEngine.Networking;

public class NeverSleep : MonoBehaviour {
	void Start () {
		// With a threshold of 0 the energy never falls below it, so the body never sleeps. This
		// throws if the object has no Rigidbody.
		GetComponent<Rigidbody> ().sleepThreshold = 0.0f;
	}
}

/*
 * Sleep is a feature of the physics engine that allows it to work more efficiently. Once all rigidbodies are asleep,
 * then the whole physics engine sleeps. Sleep by default is an energy value, and setting this will not turn on sleep
 * for rigidbodies at lower than threshold value of the energy value.
 * This causes an issue where the object will stop moving based on collisions with other objects that are light.
 * The object would stop, but the parent object wouldn't know that it is asleep so it wouldn't be able to tell that it is moving
 * when turning off a latching mechanism.
 * Disabling sleep such that the rigidbody is never asleep fixes this issue with little to know cost / changes to game mechanics.
*/
