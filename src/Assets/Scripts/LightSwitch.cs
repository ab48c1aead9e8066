/*
 * Turns a set of lights on or off and swaps the first material on the lamp meshes, either locally
 * or through an RPC on every client, including the sender.
 */
using UnityEngine;
using System;

[Serializable]
public class LightSwitch : MonoBehaviour
{
    public GameObject[] lights;
    public GameObject[] lightObj;
    public bool state;
    public Material lightOnMat;
    public Material lightOffMat;
    public PhotonView netView;
    // Use this for initialization
    public virtual void Start()
    {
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
            state = !state;

            // Each light is set to the switch state rather than toggled on its own, so out-of-sync
            // lights realign.
            for (int i = 0; i < lights.Length; i++)
            {
                lights[i].SetActive(state);
            }

            for (int i = 0; i < lightObj.Length; i++)
            {
                if (state)
                {
                    // Renderer.materials returns a copy of the array, so slot 0 is set on the copy
                    // and then assigned back.
                    Material[] mats = lightObj[i].GetComponent<Renderer>().materials;
                    mats[0] = lightOnMat;
                    lightObj[i].GetComponent<Renderer>().materials = mats;
                }
                else
                {
                    Material[] mats = lightObj[i].GetComponent<Renderer>().materials;
                    mats[0] = lightOffMat;
                    lightObj[i].GetComponent<Renderer>().materials = mats;
                }
            }
        }
    }

    [PunRPC]
    public virtual void RPCInteract()
    {
        // Each client flips its own state, so clients stay in step only if every client receives
        // every toggle.
        state = !state;

        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].SetActive(state);
        }

        for (int i = 0; i < lightObj.Length; i++)
        {
            if (state)
            {
                Material[] mats = lightObj[i].GetComponent<Renderer>().materials;
                mats[0] = lightOnMat;
                lightObj[i].GetComponent<Renderer>().materials = mats;
            }
            else
            {
                Material[] mats = lightObj[i].GetComponent<Renderer>().materials;
                mats[0] = lightOffMat;
                lightObj[i].GetComponent<Renderer>().materials = mats;
            }
        }
    }
}
