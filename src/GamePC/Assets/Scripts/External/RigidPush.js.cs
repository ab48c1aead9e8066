/*
 * Pushes non-kinematic rigidbodies that the character controller runs into, and skips contacts
 * made while moving steeply downward.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class RigidPush : MonoBehaviour {
	public float pushPower;

	public CharacterController controller;

	public RigidPush() {
		pushPower = 2.0f;
	}

	public virtual void Start() {
		controller = GetComponent<CharacterController>();
	}

	public virtual System.Collections.IEnumerator OnControllerColliderHit(ControllerColliderHit hit) {
		Rigidbody body = hit.collider.attachedRigidbody;
		if (body != null && !body.isKinematic) {
			// Hits whose downward move component is below -0.3, such as landing on top of an
			// object, give no push.
			if (!(hit.moveDirection.y < -0.3f)) {
				Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
				yield return typeof(WaitForFixedUpdate);
				// The new velocity is the horizontal hit direction plus the controller's
				// horizontal velocity, scaled by pushPower and divided by mass, so heavier bodies
				// move more slowly.
				body.velocity = pushPower * (pushDir + new Vector3(controller.velocity.x, 0, controller.velocity.z)) / body.mass;
			}
		}
	}

	public virtual void Main() {
	}
}
