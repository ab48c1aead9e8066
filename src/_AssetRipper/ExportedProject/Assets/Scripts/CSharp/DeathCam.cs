using UnityEngine;

[System.Serializable]
public class DeathCam : MonoBehaviour {
	
	public Transform target;
	public float yBoost;

	// Use this for initialization
	public virtual void  Start (){

	}
	
	// Update is called once per frame
	public virtual void  Update () {
		transform.LookAt (target);
		if (transform.position.y >1) {
		// Sinks 0.05 units per second until y is 1 or lower.
		transform.position =	new Vector3 (transform.position.x, transform.position.y - (Time.deltaTime*.05f), transform.position.z);
		}
		// Orbits at 20 * 0.1 = 2 degrees per second.
		transform.RotateAround (target.position, Vector3.up, 20*Time.deltaTime*.1f);
	
	}
}
