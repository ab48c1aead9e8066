/*
 * Applies an item used on this object. input[0] is the item name and input[1] the user. When the
 * user is Dad, pills cure the baby and food heals it by 25, and the used item is destroyed.
 * Connected calls forward both strings to every client's RPC.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class GivePills : MonoBehaviour
{
    public PhotonView netView;

	// Use this for initialization
	public virtual void Start ()
    {
        netView = GetComponent<PhotonView>();
	}

    public virtual IEnumerator UseInteract(string[] input)
    {
        if (PhotonNetwork.connected)
        {
            netView.RPC("RPCUseInteract", PhotonTargets.All, input[0], input[1]);
        }
        else
        {
            yield return new WaitForSeconds(.25f);
            // Item names end in a five-digit view ID, so "Pills01001" minus its last five
            // characters gives "Pills".
            if (input[0].Substring(0, input[0].Length - 5) == "Pills" && input[1] == "Dad")
            {
                GameObject.Find("Baby").SendMessage("MakeHealthy");
                Destroy(GameObject.Find(input[0]));
            }

            // Destroy is deferred to the end of the frame, so Find still returns pills destroyed
            // just above.
            if (GameObject.Find(input[0]).tag == "Food" && input[1] == "Dad")
            {
                GameObject.Find("Baby").SendMessage("Heal", 25);
                Destroy(GameObject.Find(input[0]));
            }
        }
    }

    [PunRPC]
    public virtual void RPCUseInteract(string input1, string input2)
    {
        if (input1.Substring(0, input1.Length - 5) == "Pills" && input2 == "Dad")
        {
            GameObject.Find("Baby").SendMessage("MakeHealthy");
            Destroy(GameObject.Find(input1));
        }

        if (GameObject.Find(input1).tag == "Food" && input2 == "Dad")
        {
            GameObject.Find("Baby").SendMessage("Heal", 25);
            Destroy(GameObject.Find(input1));
        }
    }
}
