/*
 * Places networked items at random spawn points. Start shuffles the position arrays.
 * NetworkSpawnObjects gives each low-tier object the shuffled position at its index, then calls
 * the mid-tier step, which calls SpawnKey. Every spawn uses PhotonNetwork.Instantiate, so objects
 * appear for the whole room.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemSpawner : MonoBehaviour
{
    public GameObject[] lowTierPos;
    public GameObject[] lowTierObj;
    public GameObject[] midTierPos;
    public GameObject[] midTierObj;
    public int[] chanceOfSpawnMid;

    public Transform[] keySpawns;
    public GameObject key;
	// Use this for initialization
	public virtual void Start ()
    {
        ShuffleOrder(lowTierPos);
        ShuffleOrder(midTierPos);
    }

    public virtual void ShuffleOrder (GameObject[] objs)
    {
        // Fisher–Yates shuffle: each slot swaps with a random slot at or after it, since the int
        // Range excludes its upper bound.
        for (int i = 0; i < objs.Length; i++)
        {
            GameObject temp = objs[i];
            int randomIndex = UnityEngine.Random.Range(i, objs.Length);

            objs[i] = objs[randomIndex];
            objs[randomIndex] = temp;
        }
    }

    public virtual void NetworkSpawnObjects()
    {
        // lowTierPos needs at least as many entries as lowTierObj.
        for (int i = 0; i < lowTierObj.Length; i++)
        {
            PhotonNetwork.Instantiate(lowTierObj[i].name, lowTierPos[i].transform.position, Quaternion.identity, 0);
        }

        NetworkSpawnObjects2();
    }
    public virtual void NetworkSpawnObjects2()
    {
        for (int i = 0; i < midTierObj.Length; i++)
        {
            // Range(0, 100) yields 0–99, so a chance of 30 spawns 30% of the time; 0 never spawns
            // and 100 always does. Mid-tier positions are drawn independently and can repeat.
            int chance = UnityEngine.Random.Range(0, 100);
            if (chance < chanceOfSpawnMid[i])
            {
                PhotonNetwork.Instantiate(midTierObj[i].name, midTierPos[UnityEngine.Random.Range(0, midTierPos.Length)].transform.position, Quaternion.identity, 0);
            }
        }

        SpawnKey();
    }

    public virtual void SpawnKey()
    {
        PhotonNetwork.Instantiate(key.name, keySpawns[UnityEngine.Random.Range(0, keySpawns.Length)].position, Quaternion.identity, 0);
    }
}
