/*
 * A consumable that sends MakeSick with sicknessFactor to the Baby object. It can then play a
 * sound and destroy itself or emptyObj, or tag itself "Empty" and remove this component.
 */
using UnityEngine;
using System;

[Serializable]
public class MakeSick : MonoBehaviour
{
    public float sicknessFactor;
    public GameObject soundObj;
    public bool destruct;
    public bool empty;
    public GameObject emptyObj;
    GameObject baby;
    public PhotonView netView;
    // Use this for initialization
    public virtual void Start()
    {
        baby = GameObject.Find("Baby");
        netView = GetComponent<PhotonView>();
    }

    public virtual void Interact()
    {
        if (PhotonNetwork.connected)
        {
            netView.RPC("RPCInteract", PhotonTargets.All);
        }
        else
        {
            // If Baby was not found in Start, Find is retried; on success Interact runs again,
            // otherwise nothing happens.
            if (baby != null)
            {
                baby.SendMessage("MakeSick", sicknessFactor);
            }
            else
            {
                baby = GameObject.Find("Baby");
                if (baby != null)
                    Interact();
                return;
            }
                
            if (soundObj)
            {
                Instantiate(soundObj, transform.position, transform.rotation);
            }
            if (destruct)
            {
                Destroy(gameObject);
            }
            if (emptyObj)
            {
                Destroy(emptyObj);
            }
            if (empty)
            {
                gameObject.tag = "Empty";
                // Destroy(this) removes only this component, so the object stays, tagged "Empty",
                // and this script cannot be used again.
                Destroy(this);
            }
        }
    }

    [PunRPC]
    public virtual void RPCInteract()
    {
        if(baby == null)
        {
            baby = GameObject.Find("Baby");
        }
        
        // Unlike the offline path, the sound and destroy steps below still run when no Baby
        // exists.
        if (baby != null)
            baby.SendMessage("MakeSick", sicknessFactor);
   
        if (soundObj)
        {
            Instantiate(soundObj, transform.position, transform.rotation);
        }
        if (destruct)
        {
            Destroy(gameObject);
        }
        if (emptyObj)
        {
            Destroy(emptyObj);
        }
        if (empty)
        {
            gameObject.tag = "Empty";
            Destroy(this);
        }
    }
}
