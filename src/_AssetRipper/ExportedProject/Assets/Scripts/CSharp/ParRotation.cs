/*
 * Each LateUpdate, until Death is called, copies the target's world rotation, then adds xRot, yRot
 * and zRot degrees to the local Euler angles in that order. Death sets dead, which leaves the
 * rotation where it last was.
 */
using UnityEngine;

[System.Serializable]
public class ParRotation : MonoBehaviour {
	
	public Transform target;
	public float  xRot;
	public float  yRot;
	public float  zRot;
	
	public bool dead = false;
	public bool Dad = false;
	public bool owned = false;

	// Use this for initialization
	public virtual void  Start (){
	
		
		
	}
	
	// Update is called once per frame
	
	public virtual void  LateUpdate (){
	if (!dead) {
							transform.rotation = target.rotation;
							// Each axis is written separately and rereads localEulerAngles, so
							// with yRot 90 and the others 0, only the y angle moves, by 90
							// degrees.
							transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x + xRot, transform.localEulerAngles.y, transform.localEulerAngles.z);
							transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y + yRot, transform.localEulerAngles.z);
							transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + zRot);
						}
	}
	
	public virtual void  Death (){
	dead = true;
	
	}

	}
