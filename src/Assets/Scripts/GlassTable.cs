/*
 * A glass table that swaps itself for a broken prefab. Interact breaks it directly, while
 * UseInteract breaks it only when the used item is a hammer. When connected, every client hides
 * the table and plays the sound, but only the master client network-instantiates the broken table,
 * so one shared copy appears.
 */
using UnityEngine;
using System;

[Serializable]
public class GlassTable : MonoBehaviour
{
    public GameObject brokenTable;
    public GameObject breakSound;
    public Transform spawnPos;
    PhotonView netView;
	// Use this for initialization
	public virtual void Start ()
    {
        netView = GetComponent<PhotonView>();
	}

    public virtual void Interact()
    {
        gameObject.SetActive(false);
        Instantiate(brokenTable, transform.position, transform.rotation);
    }

    public virtual void UseInteract(string[] input)
    {
        if (PhotonNetwork.connected)
        {
            netView.RPC("RPCUseInteract", PhotonTargets.All, input[0], input[1]);
        }
        else
        {
            // Strips the five-digit view ID suffix from the item name before comparing.
            if (input[0].Substring(0, input[0].Length - 5) == "Hammer")
            {
                gameObject.SetActive(false);
                Instantiate(brokenTable, spawnPos.position, spawnPos.rotation);
            }
        }
    }

    [PunRPC]
    public virtual void RPCUseInteract(string input1, string input2)
    {
        if (input1.Substring(0, input1.Length - 5) == "Hammer")
        {
            gameObject.SetActive(false);
            if (breakSound)
            {
                Instantiate(breakSound, transform.position, transform.rotation);
            }
            if (PhotonNetwork.isMasterClient)
            {
                // PhotonNetwork.Instantiate locates the prefab by name, so brokenTable's name must
                // match a network-loadable prefab.
                PhotonNetwork.Instantiate(brokenTable.name, spawnPos.position, spawnPos.rotation, 0);
            }
        }
    }
}
