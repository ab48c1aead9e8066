/*
 * Swings a door by lerping its rotation from `startRot` to a target `doorTurn` degrees about local
 * z. Online, Interact broadcasts RPCInteract with the camera's local position; offline, it runs
 * the same coroutine directly; when locked, it shows a message instead. `timer` is shared between
 * opening and closing, so reversing mid-swing resumes from the current angle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Door : MonoBehaviour
{
	public bool state;
	public PhotonView netView;
	public bool locked;
	
	public bool oneWay;
	
	public GameObject actionText;
	public GameObject openSound;
	public GameObject closeSound;
	
	public Vector3 rotPoint;
	public Quaternion startRot;
	public Quaternion targetRot;
	public int dir;
	public int dir2;
	public bool useX;
	public bool useY;
	public float doorTurn;
	private int startDir;
	private float timer;

	public Door ()
	{
		
		dir2 = 1;
		doorTurn = 92;
	}

	public void  Start (){
		netView = GetComponent<PhotonView>();
		actionText = GameObject.Find("ActionText");
		rotPoint = transform.position;
		if(useY)
			rotPoint.y = rotPoint.y - dir2;
		if(useX)
			rotPoint.x = rotPoint.x - dir2;
		startRot = transform.rotation;
        startDir = dir;
		
		// Locked doors get the " (Locked)" suffix at start.
		if(locked)
			gameObject.name += " (Locked)";
	}
	
	public void Interact ()
	{
		if (PhotonNetwork.connected && !locked)
		{
            var input = transform.InverseTransformPoint(Camera.main.transform.position);
			netView.RPC ("RPCInteract", PhotonTargets.All, input);
		}
		else if (!locked)
			StartCoroutine (RPCInteract (Vector3.zero));
		else
			actionText.SendMessage("ActionDone", "This Door is Locked");
	}

    [PunRPC]
	public IEnumerator RPCInteract (Vector3 input)
	{
        if (!locked)
        {
			
            state = !state;
            if (state)
            {
				// A two-way door swings by `startDir` when the camera's local x is negative, and
				// by the opposite direction otherwise. One-way doors always use `-startDir`.
				// Offline input is zero, so it also takes `-startDir`.
				if(!oneWay)
				{
					if(input.x < 0)
                    	dir = startDir;
					else
						dir = -startDir;
				}
                else
                    dir = -startDir;
                gameObject.tag = "Close";
                // Recomputed only on opening; closing lerps back along this same target.
                targetRot = startRot * Quaternion.Euler(0, 0, doorTurn * dir);
                // Lerp t is timer × 2, so the door reaches its target at 0.5 s; the loop runs on
                // to 0.6 with t clamped. A flip of `state` ends the loop early.
                while (timer <= 0.6f && state)
                {
                    transform.rotation = Quaternion.Lerp(startRot, targetRot, timer * 2f);
                    timer += Time.deltaTime;
					
					yield return null;
                }
            }
            else
            {
                

                gameObject.tag = "Open";
                // Runs `timer` down to -0.1; t below 0 clamps to `startRot`, so the closed pose is
                // held exactly.
                while (timer >= -0.1f && !state)
                {
                    transform.rotation = Quaternion.Lerp(startRot, targetRot, timer * 2f);
                    timer -= Time.deltaTime;
					
					yield return null;
                }
				
            }
			
			
			
        }
    }

}
