using UnityEngine;
using System.Collections;

/// <summary>
/// Beeps in bursts while hasBattery is false. A battery delivered over RPC completes the chore.
/// </summary>
public class SmokeDectector : MonoBehaviour {
    public Renderer rend; // Renderer for changing the LED
    public Material lightOnMat; // Lit material
    public Material lightOffMat; // Unlit material
    public GameObject beepSound; // Sound object for beeping
    public float beepTime = 30; // Modifyable time, setting for enableing and disableing
    public bool hasBattery; // State of having a battery in
    public GameObject gameStateController; // GameStateController object reference so it can be told when the chore is completed
    public int choreNumber; // What chore number it is so the GameStateController can toggle the right chore
    public bool isChore; // Is it a chore
    public bool isDone; // Disable beeping based on chore
    public GameObject bigAction; // Big action text object reference
    public GameObject smallAction; // Little action text object reference
    public GameObject smallerAction; // Little action text object reference
    private PhotonView netView; // Photonview script reference for networking
    private PhotonNetworkManager netManager; // Photonview network manager reference for networking

    void Start() { // Assigns references to objects and scripts
        netView = GetComponent<PhotonView>();
        bigAction = GameObject.Find("CenterBig");
        smallAction = GameObject.Find("CenterSmall");
        smallerAction = GameObject.Find("CenterSmaller");
        netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
    }

    /// <summary>
    /// Each beep lasts 0.5 s: 0.25 s lit, then 0.25 s unlit. Beep(2) gives 3 beeps (1.5 s) then an
    /// 8.5 s pause, so the cycle is 10 s. hasBattery is checked only when each call starts.
    /// </summary>
    IEnumerator Beep(int count) { // IEnumeratoro for beeping
        if (!hasBattery) {
            // The materials array is a copy, so it must be assigned back for the change to show.
            // Slot 1 needs the renderer to have at least two materials.
            Material[] mats = rend.materials; // Makes a list of materials fot the renderer

            mats[1] = lightOnMat; // Makes the LED the on matterial

            Instantiate(beepSound, transform.position, transform.rotation); // Plays beeping sound

            rend.materials = mats; // Sets the materials

            yield return new WaitForSeconds(0.25f); // Waits for 0.25 seconds

            mats[1] = lightOffMat; // Makes the LED the off matterial

            rend.materials = mats; // Sets the materials

            yield return new WaitForSeconds(0.25f); // Waits for 0.25 seconds

            if (count > 0)
                StartCoroutine("Beep", (count - 1)); // Starts a new instance of the IEnumerator and too everything again
            else
            {
                yield return new WaitForSeconds(8.5f); // Wait 8.5 seconds between beeps

                StartCoroutine("Beep", 2); // Starts a new instance of the IEnumerator and too everything again
            }
        }
    }

	// Chore Being Started
	public void StartChore() { // Function to start beeping (starts the chore)
		StartBeeping();
		// This changes the name that GameObject.Find("Smoke Detector") looks up. Battery
		// replacement restores it.
		gameObject.name += " (Needs Battery)";
	}

	// Starts beeping
	public void StartBeeping() {
        StartCoroutine(Beep(2)); // Starts the IEnumerator with a count of 2 (3 beeps chore)
    }

	/// <summary>
	/// Nothing happens unless online.
	/// </summary>
	void UseInteract(string[] input) // When the smoke detector is used
	{
		if (PhotonNetwork.connected) // If connected to photon
			netView.RPC ("RPCUseInteract",PhotonTargets.All, input[0], input[1]); // Runs RPC on all computers
	}

	[PunRPC]
	void RPCUseInteract(string input1, string input2) // Receiving RPC
	{
		// Drops the last 5 characters of the item name, as the outlet does.
		if (input1.Substring (0, input1.Length - 5) == "Smoke Detector Battery") { // If the object used is a smoke detector battery
			// Replace the battery
			BatteryReplace();
			// Chore completion
			if (netManager.isDad) {
				bigAction.SendMessage("ActionDone", "Chore Complete!");
				bigAction.SendMessage("PlaySound", 0);
				GameObject.Find("Dad").SendMessage("RandomPowerUp");
				PhotonNetwork.Destroy(GameObject.Find(input1));
			}
		}
	}

    /// <summary>
    /// This is reached from an RPC that already runs on every client, so when online each client
    /// sends another RPC to all. The hasBattery guard makes the repeats do nothing.
    /// </summary>
    void BatteryReplace() // Battery replace function
    {
		if (PhotonNetwork.connected) // If connected to photon
			netView.RPC("RPCBatteryReplace", PhotonTargets.All); // Runs RPC on all computers
		else if (!hasBattery) { // Makes sure it isn't an issue with the RPC
            hasBattery = true; // Changes the state
			gameObject.name = "Smoke Detector"; // Changes the name of the object
			if(isChore) // If the smoke detector battery is a chore
				gameStateController.SendMessage("ToggleChore", choreNumber); // Toggles it off
        }
    }

	[PunRPC]
	void RPCBatteryReplace() // Receiving RPC
	{
		// Only the first RPC to arrive changes anything. Later ones skip the name change and the
		// ToggleChore call.
		if (!hasBattery) { // Makes sure the battery hasn't already been replaced on this clients end
			hasBattery = true; // Changes the state
			gameObject.name = "Smoke Detector"; // Changes the name of the object
			if(isChore) // If the smoke detector battery is a chore
				gameStateController.SendMessage("ToggleChore", choreNumber); // Toggles it off
		}
	}
}
