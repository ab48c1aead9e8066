/*
 * Toggles a hinged cabinet by moving its HingeJoint spring target between `closed` and `open`,
 * offline in Interact and online through an RPC broadcast to all clients. Lock tests use the
 * camera's local x coordinate times `dir` to tell which side the player is on, and the `isDad`
 * player bypasses them. No rigidbody constraints are touched here, so the door is never frozen in
 * place. LockCabinet sets the lock and then requests a close of an open cabinet.
 */
using UnityEngine;

[System.Serializable]
public class Cabinet1 : MonoBehaviour
{
	public float closed;
	public float open;
	public bool state;
    public GameObject cabClose;
    public GameObject cabOpen;
    public HingeJoint hinge;
	public PhotonView netView;
	public bool locked;
	public bool dadLocked;
	public PhotonNetworkManager netManager;
	public GameObject actionText;
	public GameObject lockSound;
	public Rigidbody rb;
	public int dir = 1;
	
	public void  Start (){
		netView = GetComponent<PhotonView>();
		if(hinge == null)
			hinge = GetComponent<HingeJoint>();
		actionText = GameObject.Find("ActionText");
		netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
	}

    public void Interact ()
    {
		// Camera position in this object's local space; offline it is zero, so `input.x * dir` is
		// 0 and counts as the locked side.
		var input = PhotonNetwork.connected ? transform.InverseTransformPoint(Camera.main.transform.position) : Vector3.zero;
        // A locked refusal is shown locally and no RPC is sent. Example: dir -1 and a local x of
        // 0.4 give -0.4, which is below 0, so the request goes out even while locked.
        if (PhotonNetwork.connected && locked && input.x * dir >= 0 && !netManager.isDad)
            actionText.SendMessage("ActionDone", "This is Locked");
        else if (PhotonNetwork.connected)
            netView.RPC("RPCInteract", PhotonTargets.All, input, netManager.isDad);
        else if (!locked || input.x * dir < 0 || netManager.isDad)
        {
            // Offline toggling happens here directly, without any RPC.
            state = !state;
            if (state)
            {
				if(cabOpen)
                	Instantiate(cabOpen, transform.position, transform.rotation);
                // Copy, edit and reassign, because JointSpring is a struct returned by value.
                JointSpring spring = hinge.spring;
                spring.targetPosition = open;
                hinge.spring = spring;

                gameObject.tag = "Close";
            }
            else
            {
				if(cabClose)
                	Instantiate(cabClose, transform.position, transform.rotation);

                JointSpring spring = hinge.spring;
                spring.targetPosition = closed;
                hinge.spring = spring;

                gameObject.tag = "Open";
            }
        }
    }
	
	[PunRPC]
	public void RPCInteract (Vector3 input, bool input2)
	{        
		// Flipped before branching; each refused branch flips it back, leaving the state
		// unchanged.
		state = !state;
		if (state)
		{
			// Decided from the sender's camera position and isDad flag, carried in the RPC
			// arguments.
			if(!locked || input.x * dir < 0 || input2)
			{
				if(cabOpen)
                	Instantiate(cabOpen, transform.position, transform.rotation);
                JointSpring spring = hinge.spring;
                spring.targetPosition = open;
                hinge.spring = spring;

                gameObject.tag = "Close";
			}
			else
			{
				// Only clients whose isDad equals the sender's flag show the refusal.
				if(input2 == netManager.isDad)
					actionText.SendMessage("ActionDone", "This is Locked");
				state = !state;
			}
		}
		else
		{
			// Closing a locked cabinet ignores the side test; only an isDad request passes.
			if(!locked || input2)
			{
				if(cabClose)
                	Instantiate(cabClose, transform.position, transform.rotation);

                JointSpring spring = hinge.spring;
                spring.targetPosition = closed;
                hinge.spring = spring;

                gameObject.tag = "Open";
			}
			else
			{
				if(input2 == netManager.isDad)
					actionText.SendMessage("ActionDone", "This is Locked");
				state = !state;
			}
		}
        
		
	}
	
	public void LockCabinet ()
	{
		// Online, only the isDad player broadcasts the lock; the close request below is sent for
		// any caller while `state` is true.
		if(PhotonNetwork.connected)
		{
			if(netManager.isDad)
				netView.RPC("RPCLockCabinet", PhotonTargets.All);
			if (state)
			{
                var input = transform.InverseTransformPoint(Camera.main.transform.position);
				netView.RPC("RPCInteract", PhotonTargets.All, input, netManager.isDad);
			}
		}
		else
		{		
			// Guarded so the " (Locked)" suffix and lock sound are added only once.
			if(!locked)
			{
				locked = true;
				gameObject.name += " (Locked)";
				GameObject.Instantiate(lockSound, transform.position, transform.rotation);
			}
			// Offline Interact now sees `locked` as true and a zero input, so the close only
			// happens when isDad is true.
			if (state)
                Interact();
		}
		
	}
	
	[PunRPC]
	public void RPCLockCabinet ()
	{
		// Requires both flags to be clear, so duplicate lock RPCs have no further effect.
		if(!locked && !dadLocked)
		{
			locked = true;
			dadLocked = true;
			gameObject.name += " (Locked)";
			GameObject.Instantiate(lockSound, transform.position, transform.rotation);
		}
	}
}
