/*
 * Toggles a hinged door open or closed, either locally or on every client through a Photon RPC.
 * When connected, Interact sends the camera position in the door's local space, and each client's
 * RPCInteract uses its x sign to choose the opening direction; offline, Interact applies the
 * toggle itself. Both paths flip state, retag the object, and only send a locked message to the
 * ActionText object when locked. Start must run first, because it caches the hinge, view,
 * rigidbody and starting rotation the other methods use.
 */
using UnityEngine;
using System;

[Serializable]
public class Door1 : MonoBehaviour
{
    public float closed;
    public float open;
    public bool state;
    HingeJoint hinge;
    public PhotonView netView;
    public bool locked;
    public bool oneWay;
    public GameObject actionText;
    public GameObject openSound;
    public GameObject closeSound;
    /// <summary>
    /// Rigidbody rotation captured in Start; RPCInteract snaps the door back to it when closing.
    /// </summary>
    public Quaternion startRot;
    public Rigidbody rb;
    public float openSpeed;
    public Vector3 openDir;
    public Vector3 rotAnchor;
    float timer;
    // Use this for initialization
    public virtual void Start()
    {
        hinge = GetComponent<HingeJoint>();
        netView = GetComponent<PhotonView>();
        actionText = GameObject.Find("ActionText");
        rb = GetComponent<Rigidbody>();
        startRot = rb.rotation;
    }

    public virtual void Interact()
    {
        // Stays the zero vector unless connected, so the offline branch below sees x = 0 and takes
        // the negative sign.
        Vector3 netInput = new Vector3();

        if (PhotonNetwork.connected)
        {
            netInput = transform.InverseTransformPoint(Camera.main.transform.position);
            // PhotonTargets.All includes the sender, so the calling client also toggles through
            // RPCInteract rather than through the offline branch.
            netView.RPC("RPCInteract", PhotonTargets.All, netInput);
        }
        else
        {
            if (!locked)
            {
                state = !state;
                if (state == true)
                {
                    if(netInput.x <= 0)
                    {
                        openSpeed = -Mathf.Abs(openSpeed);
                    }
                    else
                    {
                        openSpeed = Mathf.Abs(openSpeed);
                    }
                    // The tag names the next action: "Close" while the door is open, "Open" while
                    // it is closed.
                    gameObject.tag = "Close";
                }
                else
                {
                    // JointSpring is a struct, so it is copied, edited and assigned back; changing
                    // hinge.spring.targetPosition directly would not compile.
                    JointSpring spring = hinge.spring;
                    spring.targetPosition = closed;
                    hinge.spring = spring;
                    gameObject.tag = "Open";
                }
            }
            else
            {
                actionText.SendMessage("ActionDone", "This Door is Locked");
            }
        }
    }

    [PunRPC]
    public virtual void RPCInteract(Vector3 input)
    {

        if (!locked)
        {
            state = !state;
            if (state == true)
            {
                // One-way doors ignore the viewer's side and drive the hinge spring target to
                // -open.
                if (!oneWay)
                {
                    if (input.x <= 0)
                    {
                        openSpeed = -Mathf.Abs(openSpeed);
                    }
                    else
                    {
                        openSpeed = Mathf.Abs(openSpeed);
                    }
                    gameObject.tag = "Close";

                }
                else
                {
                    JointSpring spring = hinge.spring;
                    spring.targetPosition = -open;
                    hinge.spring = spring;
                    gameObject.tag = "Close";
                }
            }
            else
            {
                gameObject.tag = "Open";
                // The body returns on its first pass, so this is a single check: if timer is
                // non-negative, the rotation resets to startRot and the collider is re-enabled.
                while(timer >= 0)
                {
                    rb.rotation = startRot;
                    GetComponent<Collider>().enabled = true;
                    return;
                }
            }
        }
        else
        {
            actionText.SendMessage("ActionDone", "This Door is Locked");
        }
    }
}
