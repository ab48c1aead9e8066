using UnityEngine;
using System.Collections;

/// <summary>
/// Toggles the coil glow and turns the knob. When online, each client flips its own state when the
/// RPC arrives, so the change happens once per client.
/// </summary>
public class Oven : MonoBehaviour {
	public float temp; // Temperature of the coils
	public Renderer coilRenderer; // Coil renderer
	public float targetTurn = 30; // The target of the temperature dial
	public bool state; // State of the coils
	public GameObject textObj; // Text used for the action text
	public bool babyOn; // Bool if the toggle for the baby controller is on
	public bool canCook; // If the oven should cook with the baby
	private GameObject baby; // Baby object reference
	public PhotonView netView; // PhotonView script reference

	void Start() {
		baby = GameObject.Find("Baby"); // Sets the baby reference to the baby object
		netView = GetComponent<PhotonView>(); // Sets the PhotonView script reference to the PhotonView script on this object
	}

	/// <summary>
	/// When online, this client does not flip state here. An RPC sent to All also reaches the
	/// sender, so RPCInteract does the toggle everywhere. The offline branch repeats RPCInteract's
	/// body.
	/// </summary>
	IEnumerator Interact() // When the player interacts with the oven
	{
		if (PhotonNetwork.connected) // If photon is connected
			netView.RPC("RPCInteract", PhotonTargets.All); // Play function on all computers
		else
		{
			float timer = 0; // timer reference for time based code
			// State must flip before TurnKnob starts, because TurnKnob reads it to choose a
			// direction.
			state = !state; // Sets the oven state to the oppisite of its current state
			StartCoroutine(TurnKnob()); // Turns the oven knob to the rotation corrosponding the state

			if (state == true) // If the oven is being turned on
			{
				if (babyOn && canCook) // If the player wants the oven to control the baby and the baby can be cooked
					baby.SendMessage("CookingOn"); // Send the message to the baby that the player has started cooking (if the state is false the baby is not cooked)
				
				while (timer < 2) { // Continues for 2 seconds
					// The colour is (0.5t, 0.075t, 0) scaled by 1.5t. At t = 1 that gives (0.75,
					// 0.1125, 0), and at t = 2 it gives (3, 0.45, 0). That matches the emissive
					// set after the loop.
					coilRenderer.material.SetColor("_EmissionColor", new Color(0.5f * timer, 0.075f * timer, 0, 1) * (timer * 1.5f)); // Sets the emission color of the coil renderer to orange depending on the time (goes from black to orange)
																													  // Uses a timer as update would have the color be different on different framerates
					timer += Time.deltaTime; // Increses time by time since last frame (makes it so that the effect is active for a static amount of time)
					yield return null; // Returns null (End Frame)
				}
				// The emissive (1, 0.15, 0) * 3 = (3, 0.45, 0) is the value the ramp ends on, so
				// there is no jump at the end.
				DynamicGI.SetEmissive(coilRenderer, new Color(1f, 0.15f, 0) * 3); // Turns the coils on, it is constantly on during this state
			}
			else
			{
				// Starting at 2 runs the same curve backwards from the full-on colour down to
				// black.
				timer = 2; // Sets timer to start so it can be dcreased
				if (babyOn && canCook) // If the player wants the oven to control the baby and the baby can be cooked
					baby.SendMessage("CookingOff"); // Send the message to the baby that the player has stopped cooking (if the state is true the baby is not cooked)
				
				while (timer > 0) { // Continues for 2 seconds
					coilRenderer.material.SetColor("_EmissionColor", new Color(0.5f * timer, 0.075f * timer, 0, 1) * (timer * 1.5f)); // Sets the emission color of the coil renderer to orange depending on the time (goes from orange to black)
					// Uses a timer as update would have the color be different on different framerates
					timer -= Time.deltaTime; // Decreases time by time since last frame (makes it so that the effect is active for a static amount of time)
					yield return null; // Returns null (End Frame)
				}
				DynamicGI.SetEmissive(coilRenderer, Color.black); // turns the coils off, it is constantly off during this state
			}
		}
	}

	/// <summary>
	/// Runs on every client, the sender included, and repeats the offline branch of Interact.
	/// </summary>
	[PunRPC]
	IEnumerator RPCInteract() // The received RPC for the interact function
	{
		float timer = 0; // timer reference for time based code
		state = !state;
		StartCoroutine(TurnKnob());

		if (state == true)
		{
			if (babyOn && canCook) // If the player wants the oven to control the baby and the baby can be cooked
				baby.SendMessage("CookingOn"); // Send the message to the baby that the player has started cooking (if the state is false the baby is not cooked)
			
			while (timer < 2) {
				coilRenderer.material.SetColor("_EmissionColor", new Color(0.5f * timer, 0.075f * timer, 0, 1) * (timer * 1.5f));
				timer += Time.deltaTime;
				yield return null;
			}
			DynamicGI.SetEmissive(coilRenderer, new Color(1f, 0.15f, 0) * 3);
		}
		else
		{
			timer = 2;
			if (babyOn && canCook) // If the player wants the oven to control the baby and the baby can be cooked
				baby.SendMessage("CookingOff"); // Send the message to the baby that the player has stopped cooking (if the state is true the baby is not cooked)
			
			while (timer > 0) {
				coilRenderer.material.SetColor("_EmissionColor", new Color(0.5f * timer, 0.075f * timer, 0, 1) * (timer * 1.5f));
				timer -= Time.deltaTime;
				yield return null;
			}
			DynamicGI.SetEmissive(coilRenderer, Color.black);
		}
	}

	/// <summary>
	/// Turns the knob at targetTurn * 2 degrees a second for about 0.5 s. With targetTurn 30 that
	/// is 60 degrees a second, or about 30 degrees in total. The last frame can overshoot slightly.
	/// </summary>
	IEnumerator TurnKnob() // Rotation for knob on the oven
	{
		float timer = 0; // Timer so the knob can be turned for a small amount of time on interact
		if (state == true) // If the state is on
		{
			while (timer < 0.5f) { // Continues for 0.5 seconds
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + targetTurn * 2 * Time.deltaTime);
				// Adds the targetted rotation amount * 2 times the deltatime, this makes it so that it rotates that amount in about 1/2 a second
				timer += Time.deltaTime; // Increases the timer by deltatime (real time since last frame)
				yield return null; // Returns null (End frame)
			}
		}
		else // If the state is off
		{
			timer = 0.5f; // Set the timer so it can be reduced

			while (timer > 0) { // Continues for 0.5 seconds
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - targetTurn * 2 * Time.deltaTime);
				// Subtracts the targetted rotation amount * 2 times the deltatime, this makes it so that it rotates that amount in about 1/2 a second
				timer -= Time.deltaTime; // Decreases the timer by deltatime (real time since last frame)
				yield return null; // Returns null (End frame)
			}
		}
	}

	/// <summary>
	/// Acts only when canCook is set and a Baby object is found. It re-sends CookingOn or
	/// CookingOff so the baby matches the current oven state.
	/// </summary>
	void ToggleBaby() {
		if (baby == null) // If the baby controller reference is null
			baby = GameObject.Find("Baby"); // Try to find the baby again

		if (canCook && baby != null) { // If the oven can cook with the baby and the baby is there
			babyOn = !babyOn; // Toggle the baby control on or off

			// CookingOff is sent when the oven is off or baby control was just turned off.
			if (state && babyOn) // If the oven is on and baby control is on
				baby.SendMessage("CookingOn"); // Sends the message that the player is cooking with the baby
			else // If not
				baby.SendMessage("CookingOff"); // Sends the message that the player is not cooking with the baby
		}
	}
}
