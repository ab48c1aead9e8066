/*
 * Slides a drawer between its start position and a point offset by -direction, either locally or
 * through a Photon RPC on all clients. Start derives startPos and endPos. Update eases the
 * rigidbody toward target each frame, and the interact methods only swap target between the two
 * positions. While connected, a drawer with dependentD set will not toggle if that drawer is open.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Drawer : MonoBehaviour
{
    public float open = 0.75f;
    public Vector3 direction = new Vector3(0, 1, 0);
    bool state;
    Vector3 drawerTarg;
    SpringJoint sprng;
    Rigidbody rb;
    public PhotonView netView;
    public bool move;
    public float timer;
    public Vector3 startPos;
    public Vector3 endPos;
    public Vector3 target;
    public Drawer dependentD;
    public GameObject actionText;
	// Use this for initialization
	public virtual void Start ()
    {
        drawerTarg = transform.position;
        sprng = GetComponent<SpringJoint>();
        rb = GetComponent<Rigidbody>();
        netView = GetComponent<PhotonView>();
        // With the defaults, (0,1,0) * 0.75 gives (0,0.75,0), so endPos sits 0.75 units below
        // startPos.
        direction *= open;
        startPos = transform.position;
        endPos = transform.position - direction;
        target = startPos;
        actionText = GameObject.Find("ActionText");
	}
	
	// Update is called once per frame
	public virtual void Update ()
    {
        // Reuses direction as the remaining offset. Moving 5 * deltaTime of the gap each frame
        // closes about 8% of it per frame at 60 fps, which gives an easing approach.
        direction = target - transform.position;
            rb.MovePosition(transform.position + (direction * 5 * Time.deltaTime));
	}

    /// <summary>
    /// Returns IEnumerator, so its body runs only when started as a coroutine.
    /// </summary>
    public virtual IEnumerator Interact()
    {
        if (PhotonNetwork.connected)
        {
            if (dependentD)
            {
                // Only the connected path checks dependentD; the offline toggle ignores it.
                if (!dependentD.state)
                {
                    netView.RPC("RPCInteract", PhotonTargets.All);
                }
                else
                {
                    actionText.SendMessage("ActionDone", "You can't open this drawer!");
                }
            }
            else
            {
                netView.RPC("RPCInteract", PhotonTargets.All);
            }
        }
        else
        {
            state = !state;
            if (state == true)
            {
                target = endPos;
                gameObject.tag = "Close";
                move = true;
                // move stays true for one second after opening, then is cleared.
                yield return new WaitForSeconds(1);
                move = false;
            }
            else
            {
                target = startPos;
                gameObject.tag = "Open";
            }
        }
    }

    [PunRPC]
    public virtual void RPCInteract()
    {
        state = !state;

        if(state == true)
        {
            target = endPos;
            gameObject.tag = "Close";
        }
        else
        {
            target = startPos;
            gameObject.tag = "Open";
        }

    }
}
