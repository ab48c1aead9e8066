/*
 * Grants and applies the dad's power-ups. RandomPowerUp unlocks one entry at random by starting
 * the coroutine named in powerUpRewards and announcing its name and description on the centre text
 * objects. The three string arrays are read with the same index, so powerUpNames and
 * powerUpDescriptions must be at least as long as powerUpRewards. Start must run first to size
 * unlockedPowers.
 */
using UnityEngine;

[System.Serializable]
public class DadPowerUps : MonoBehaviour {
	
	public SkinnedMeshRenderer model;

	public PhotonView netView;
	public Material seeThroughBabyMat;

	private GameObject bigAction, smallAction, smallerAction;

	public string[] powerUpRewards;
	public string[] powerUpNames;
	public string[] powerUpDescriptions;
	bool[] unlockedPowers;

	// Use this for initialization
	public virtual void  Start (){

		netView = GetComponent<PhotonView> ();
		bigAction = GameObject.Find ("CenterBig");
		smallAction = GameObject.Find ("CenterSmall");
		smallerAction = GameObject.Find ("CenterSmaller");

		// One flag per reward, all false at start; this is sized from powerUpRewards, so that
		// array must be filled before Start.
		unlockedPowers = new bool[powerUpRewards.Length];
	}

	public virtual void  PeekABoo (){

		// Broadcast, so every client hides the model through RPCPeekABoo.
		netView.RPC ("RPCPeekABoo", PhotonTargets.All, null);
	}

	public virtual void  BatDad (){
	
		GameObject baby = GameObject.Find ("BabyBodyMesh");
		if (baby != null) {
			// Applies only on this client; nothing is sent over the network.
			baby.GetComponent<Renderer>().material = seeThroughBabyMat;
		baby.SendMessage("SetAsSee");
		}
	
	}

	public virtual void  SayMomma (){
		GameObject[] items = GameObject.FindGameObjectsWithTag ("Grab");

		for (int i = 0; i < items.Length; i++) {
			// Only Grab-tagged objects on layer 11 or layer 2 get ChangeMaterials; SetItem moves a
			// held item to layer 2 on the owning client.
			if(items[i].layer == 11 || items[i].layer == 2){
			items[i].SendMessage("ChangeMaterials");
			} 
		}
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so index runs from 0 to Length-1, and
	/// powerUpRewards must be non-empty. A repeat pick restarts RandomPowerUp while any flag is
	/// still false; once all are unlocked, a call does nothing.
	/// </summary>
	public virtual void  RandomPowerUp (){
		//choose a random powerup index
		int index = Random.Range (0, powerUpRewards.Length);

		if (!unlockedPowers [index]) {
						StartCoroutine (powerUpRewards [index]);

						smallAction.SendMessage ("ActionDone", "Power up earned: " + powerUpNames [index]);
						smallerAction.SendMessage ("ActionDone", powerUpDescriptions [index]);

			
						unlockedPowers [index] = true;
				} else if (System.Array.IndexOf (unlockedPowers, false) != -1)
						StartCoroutine ("RandomPowerUp");
	}

	
	[PunRPC]
	public virtual void RPCPeekABoo ()
	{
		model.enabled = false;
	}
}
