using UnityEngine;

public class SmokeDetectorBattery : MonoBehaviour {
    public PhotonNetworkManager netManager; // Script reference for net manager
    public bool choreStarted; // If the chore started
    public GameObject bigAction; // Central action text
    public GameObject smallAction; // Interact action text

	// Use this for initialization
	void Start () { // Setup references
		netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
		bigAction = GameObject.Find("CenterBig");
		smallAction = GameObject.Find("CenterSmall");
		// Starts the chore as soon as this battery exists. This needs the detector to still have
		// its plain name at this point.
		GameObject.Find("Smoke Detector").SendMessage("StartChore");
	}

    void Interact() { // When the player presses e on the object
        // choreStarted is per client. Only a client with isDad set gets the texts, and only on its
        // first interaction.
        if (!choreStarted) { // If the chore hasn't been started
            if (netManager.isDad) { // If the player is the dad
                bigAction.SendMessage("ActionDone", "Chore Started"); // Send a action text corrosponding to starting
                bigAction.SendMessage("PlaySound",0); // Send a sound to play
                smallAction.SendMessage("ActionDone", "Put battery in smoke detector");
                choreStarted = true; // The chore has been started
            }
        }
    }
}
