/*
 * Animates a cabinet door by lerping its transform rotation from `startRot` toward a target turned
 * `turnAng` degrees about local z, instead of using a joint. Interaction works only while
 * connected: Interact checks the lock and `dependentC`, then broadcasts RPCInteract, which runs
 * the opening or closing coroutine on every client. `timer` is shared by both directions, so
 * reversing mid-swing carries on from the current progress. Lock and unlock go out as separate
 * RPCs that change `locked`, `dadLocked` and the " (Locked)" name suffix.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Cabinet2 : MonoBehaviour
{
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
	
	public Vector3 rotPoint;
	public Quaternion startRot;
	public Quaternion targetRot;
	public int dir;
	public int dir2;
	public bool useX;
	public bool useY;
    public float turnAng;
	public Cabinet2 dependentC;
    private int startDir;
	private float timer;

	public bool debugIf;

	/// <summary>
	/// Sets default values for `dir2` and `turnAng`.
	/// </summary>
	public Cabinet2 ()
	{
		
		dir2 = 1;
		turnAng = 92;
	}

	public void  Start (){
		netView = GetComponent<PhotonView>();
		actionText = GameObject.Find("ActionText");
		netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
		rotPoint = transform.position;
		if(useY)
			rotPoint.y = rotPoint.y - dir2;
		if(useX)
			rotPoint.x = rotPoint.x - dir2;
		startRot = transform.rotation;
        // Kept so the opening direction is always derived from the original `dir`, not from one
        // already negated.
        startDir = dir;
        
	}

    public void Interact()
    {
		
		// Offline this method does nothing, so the cabinet cannot be operated without a
		// connection.
		if (PhotonNetwork.connected)
		{
            var input = transform.InverseTransformPoint(Camera.main.transform.position);
			if(dependentC)
			{
				// While `dependentC` is open, this cabinet refuses to open or close.
				if(!dependentC.state)
				{
					// A locked cabinet still passes when the camera's local y is above 0.15 or the
					// player is isDad.
					if(!locked || input.y > 0.15f || netManager.isDad)
						netView.RPC("RPCInteract", PhotonTargets.All, input, netManager.isDad);
					else
						actionText.SendMessage("ActionDone", "This Cabinet is Locked");
				}
				else
				{
					actionText.SendMessage("ActionDone", "You can't open this cabinet!");
				}
			}
			else
			{
				if(!locked || input.y > 0.15f || netManager.isDad)
					netView.RPC("RPCInteract", PhotonTargets.All, input, netManager.isDad);
				else
					actionText.SendMessage("ActionDone", "This Cabinet is Locked");
			}
		}
    }
	
	[PunRPC]
	public IEnumerator RPCInteract (Vector3 input, bool input2)
	{
		state = !state;
		if (state)
		{
			if(!locked || input.y > 0.15f || input2)
			{
				
				if (cabOpen)
                    Instantiate(cabOpen, transform.position, transform.rotation);

                
                gameObject.tag = "Close";
				// `dir` is negated from `startDir` on every open, so the swing direction is fixed.
				// Lerp t is timer × 3, so t reaches 1 after about 0.33 s; the loop runs on to
				// 0.55, and Lerp clamps t above 1.
				dir = -startDir;
				targetRot = startRot * Quaternion.Euler(0,0, turnAng * dir);
				// The loop also stops once `state` flips, letting a closing coroutine take over
				// from the same `timer` value.
				while (timer <= 0.55f && state)
				{
					transform.rotation = Quaternion.Lerp(startRot, targetRot, timer * 3f);
					timer += Time.deltaTime;
					yield return null;
				}
			}
			else
			{
				if(input2 == netManager.isDad)
					actionText.SendMessage("ActionDone", "This Cabinet is Locked");
				state = !state;
			}
			
			
		}
		
		else
		{
			if(!locked || input2)
			{
				

                gameObject.tag = "Open";
				var snd = false;
				// Counts `timer` down to -0.1, with t clamped at 0. The close prefab spawns once,
				// when `timer` falls below 0.15 (t = 0.45). Example: closing from a finished open
				// at 0.55 starts the sound after 0.4 s.
				while (timer >= -0.1f && !state)
				{
					transform.rotation = Quaternion.Lerp(startRot, targetRot, timer * 3f);
					timer -= Time.deltaTime;
					if(timer < 0.15f && !snd)
					{
						if(cabClose)
							Instantiate(cabClose, transform.position, transform.rotation);
						snd = true;
					}
					yield return null;
				}
                
			}
			else
			{
				if(input2 == netManager.isDad)
					actionText.SendMessage("ActionDone", "This Cabinet is Locked");
				state = !state;
			}
		}
        
		    
		
	}
	
	/// <summary>
	/// Only the isDad player broadcasts the lock. An open cabinet is then asked to close, with the
	/// caller's isDad flag.
	/// </summary>
	public void LockCabinet()
	{
		if (PhotonNetwork.connected)
		{
			if(netManager.isDad)
				netView.RPC("RPCLockCabinet", PhotonTargets.All);
			if (state)
			{
                var input = transform.InverseTransformPoint(Camera.main.transform.position);
				netView.RPC("RPCInteract", PhotonTargets.All, input, netManager.isDad);
			}
		}
			
	}

    /// <summary>
    /// Broadcasts the unlock first, then sends an open request for a closed cabinet. The request
    /// carries the inverse of the caller's isDad flag.
    /// </summary>
    public void UnlockCabinet()
    {
		
		if (PhotonNetwork.connected)
		{
            netView.RPC("RPCUnlockCabinet", PhotonTargets.All);
            if (!state)
            {
                var input = transform.InverseTransformPoint(Camera.main.transform.position);
                netView.RPC("RPCInteract", PhotonTargets.All, input, !netManager.isDad);
            }
        }

    }
	
	[PunRPC]
	public void RPCUnlockCabinet ()
	{
		if(locked)
		{
			locked = false;
			dadLocked = false;
			// Removes 9 characters, the length of " (Locked)", so it assumes the name ends with
			// that suffix; the `locked` guard keeps it from trimming twice.
			gameObject.name = gameObject.name.Substring(0, gameObject.name.Length - 9);                
		}
	}

    [PunRPC]
	public void RPCLockCabinet ()
	{
        
		// Both flags must be clear, so a repeated lock RPC adds no second suffix or sound.
		if (!locked && !dadLocked)
		{
			
			locked = true;
			dadLocked = true;
			gameObject.name += " (Locked)";
			GameObject.Instantiate(lockSound, transform.position, transform.rotation);
		}
	}

    
}
