using UnityEngine;
using System.Collections;

[System.Serializable]
public class NetworkMovementRB : MonoBehaviour
{
    private PhotonView netView;
	private Rigidbody rb;
	private bool updated;

	private PhotonNetworkManager netManager;

	//The time at the last sent or received state
	private float lastSynchronizationTime = 0f;
	//either the send rate or the time between messages being received
	private float syncDelay = 0f;
	//the current amount of time since the last message is received
	private float syncTime = 0f;
	private Vector3 syncStartPosition = Vector3.zero;
	private Vector3 syncEndPosition = Vector3.zero;
	
	
	private Quaternion syncStartRotation = Quaternion.identity;
	private Quaternion syncEndRotation = Quaternion.identity;


	private Vector3 syncVel = Vector3.zero;
	private Vector3 syncAngVel = Vector3.zero;
	private Vector3 syncStartAngVel = Vector3.zero;
	private Vector3 syncEndAngVel = Vector3.zero;

	private Vector3 syncPosition = Vector3.zero;
	private Quaternion syncRotation = Quaternion.identity;
	
    // Use this for initialization
    public virtual void  Start (){
        netView = GetComponent<PhotonView>();
		rb = GetComponent<Rigidbody>();
		// Registering here makes Photon call OnPhotonSerializeView. Updates are sent unreliably
		// and only when the observed data has changed.
		netView.ObservedComponents.Add(this);
		netView.synchronization = ViewSynchronization.UnreliableOnChange;
    }

	/// <summary>
	/// Corrections wait for the first received state, so a new object is not pulled toward the zero
	/// vector.
	/// </summary>
	public virtual void  FixedUpdate (){
		//lerp down error between local and host
		if(updated)
			SyncedMovement();
	}

	/// <summary>
	/// Position is corrected only when the error exceeds the speed: at 3 units per second, a 2-unit
	/// error is left alone. Each step closes about 5 × deltaTime of the gap, roughly 10% at 0.02 s.
	/// </summary>
	public virtual void  SyncedMovement (){
		//only correct the position when the error is larger than the current speed
		if(Vector3.Distance(transform.position, syncEndPosition) > rb.velocity.magnitude)
			rb.position = Vector3.Lerp(rb.position,syncEndPosition,Time.deltaTime*5);
		
		rb.rotation = Quaternion.Lerp(rb.rotation,syncEndRotation,Time.deltaTime*5);
		
	}
	//when another player connects, hand this object over to the dad player
	public virtual IEnumerator  OnPhotonPlayerConnected (){
		// After four seconds the object named Dad must exist with a PhotonView, or this throws.
		yield return new WaitForSeconds(4);
		//find the dad player and give it the object
		print(netView.owner);
		netView.TransferOwnership(GameObject.Find("Dad").GetComponent<PhotonView>().owner);
		yield return new WaitForSeconds(2);
		print(netView.owner);
		
	}

	//the master client sends the rigidbody state, everyone else receives and applies it
	public virtual void  OnPhotonSerializeView ( PhotonStream stream, PhotonMessageInfo info  ){
		if(stream.isWriting && PhotonNetwork.isMasterClient){
			stream.SendNext(rb.position);
			stream.SendNext(rb.rotation);
			stream.SendNext(rb.velocity);
			stream.SendNext(rb.angularVelocity);
		}
		else{
			syncPosition = (Vector3)stream.ReceiveNext();
			syncRotation = (Quaternion)stream.ReceiveNext();
			syncVel = (Vector3)stream.ReceiveNext();
			syncAngVel = (Vector3)stream.ReceiveNext();

			syncStartPosition = rb.position;
			syncEndPosition = syncPosition;

			syncStartRotation = rb.rotation;
			syncEndRotation = syncRotation;

			updated = true;

			// Adds the position error to the received velocity, so the body also drifts toward the
			// sender's position.
			rb.velocity = syncVel + (syncEndPosition - rb.position);

			rb.angularVelocity = syncAngVel;
		}
	}

	public virtual void  Main (){}
}
