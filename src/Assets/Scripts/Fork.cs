/*
 * A holdable item that attaches to a Baby or Dad hold point, with pickup and drop mirrored as
 * Photon RPCs. Start gives the object a room-unique name ending in its five-digit view ID, because
 * RPCs pass names and other scripts find the item with GameObject.Find and strip the suffix to
 * learn its type. Interact picks curHoldPos and tells the interacting character to SetItem with
 * this name. Grab parents to curHoldPos, so Interact must set it first. Drop restores physics and
 * unparents the item.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Fork : MonoBehaviour
{
    Rigidbody rb;
    public Transform babyHoldPos;
    public Transform dadHoldPos;
    public Transform curHoldPos;
    public bool held;
    public PhotonView netView;
    public Collider mainCol;
    public Collider triggerCol;
    public int startLayer;
    public bool changeName = true;
    public Material[] seeThroughMats;
    public string[] blockNames;
    public Color[] blockColors;
    // Use this for initialization
    public virtual void Start() {
        if (!changeName)
        {
            // Appends seven padding characters so the Substring below removes them and the
            // original name survives; otherwise Substring cuts the last seven characters, such as
            // "(Clone)" from an instantiated name, so a name shorter than seven characters throws.
            gameObject.name = gameObject.name + "1234567";
        }
        rb = GetComponent<Rigidbody>();
        netView = GetComponent<PhotonView>();
        startLayer = gameObject.layer;
        gameObject.name = gameObject.name.Substring(0, gameObject.name.Length - 7);

        // The "00000" format pads the ID to five digits; for example, view 1001 turns
        // "Fork(Clone)" into "Fork01001".
        gameObject.name = gameObject.name + netView.viewID.ToString("00000");
    }

    // Update is called once per frame
    public virtual void Update() {
        // While held, the item is pinned to its hold point each frame.
        if(held == true)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }
    }

    public virtual void Interact(Transform input)
    {
        if (PhotonNetwork.connected)
        {
            // Sends the interactor's name rather than its Transform; receivers look it up with
            // GameObject.Find, so the name must be unique in the scene.
            netView.RPC("RPCInteract", PhotonTargets.All, input.gameObject.name);
        }
        else
        {
            if (held == false)
            {
                if (input.gameObject.name == "Baby")
                {
                    curHoldPos = GameObject.Find("BabyHoldPos").transform;
                    input.gameObject.SendMessage("SetItem", gameObject.name);
                }
                else
                {
                    curHoldPos = GameObject.Find("DadHoldPos").transform;
                    input.gameObject.SendMessage("SetItem", gameObject.name);
                }
            }
            else
            {
                // A held item can be taken only by Dad, who first makes Baby drop it.
                if (input.gameObject.name == "Dad")
                {
                    GameObject.Find("Baby").SendMessage("DropItem");
                    curHoldPos = GameObject.Find("DadHoldPos").transform;
                    input.gameObject.SendMessage("SetItem", gameObject.name);
                }
            }
        }
    }

    [PunRPC]
    public virtual IEnumerator RPCInteract(string inputName)
    {
        Transform input = GameObject.Find(inputName).transform;
        if (held == false)
        {
            if (input.gameObject.name == "Baby")
            {
                curHoldPos = GameObject.Find("BabyHoldPos").transform;
                input.gameObject.SendMessage("SetItem", gameObject.name);
            }
            else
            {
                curHoldPos = GameObject.Find("DadHoldPos").transform;

                input.gameObject.SendMessage("SetItem", gameObject.name);
            }
        }
        else
        {
            if (input.gameObject.name == "Dad")
            {
                GameObject.Find("Baby").SendMessage("DropItem");
                curHoldPos = GameObject.Find("DadHoldPos").transform;
                // Waits one frame between Baby's DropItem and Dad's SetItem; the offline path
                // makes both calls in the same frame.
                yield return null;
                input.gameObject.SendMessage("SetItem", gameObject.name);
            }
        }
    }

    public virtual void Grab()
    {
        if (PhotonNetwork.connected)
        {
            netView.RPC("RPCGrab", PhotonTargets.All);
        }
        else
        {
            // A kinematic body with every axis frozen and the main collider off keeps physics from
            // moving the item away from the hold point.
            GetComponent<NetworkMovementRB>().enabled = false;
            held = true;
            rb.isKinematic = true;
            if (mainCol)
            {
                mainCol.enabled = false;
            }
            rb.constraints = (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ);
            // If curHoldPos is still null, SetParent leaves the item at the scene root.
            transform.SetParent(curHoldPos);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

    }

    [PunRPC]
    public virtual void RPCGrab()
    {
        GetComponent<NetworkMovementRB>().enabled = false;
        held = true;
        rb.isKinematic = true;
        if (mainCol)
        {
            mainCol.enabled = false;
        }
        rb.constraints = (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ);
        transform.SetParent(curHoldPos);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    public virtual void Drop()
    {
        if (PhotonNetwork.connected)
        {
            netView.RPC("RPCDrop", PhotonTargets.All);
        }
        else
        {
            rb.constraints = RigidbodyConstraints.None;
            held = false;
            if (mainCol)
            {
                mainCol.enabled = true;
            }
            // Restores the layer captured in Start.
            gameObject.layer = startLayer;
            rb.isKinematic = false;
            transform.parent = null;
            GetComponent<NetworkMovementRB>().enabled = true;
        }
    }

    public virtual void ChangeMaterials ()
    {
        // Replaces the whole material array, not just one slot.
        gameObject.GetComponent<Renderer>().materials = seeThroughMats;
    }

    [PunRPC]
    public virtual void RPCDrop()
    {
        rb.constraints = RigidbodyConstraints.None;
        held = false;
        gameObject.layer = startLayer;
        if (mainCol)
        {
            mainCol.enabled = true;
        }
        rb.isKinematic = false;
        transform.parent = null;
        GetComponent<NetworkMovementRB>().enabled = true;
    }
}
