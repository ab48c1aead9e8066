using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PickUpObject : MonoBehaviour {
    public Transform target; // The target for the object to move towards
    public bool held; // State of the player holding the object or not
    public float dragAmt = 7.5f; // The amount of drag for the rigidbody when held
    public int changeLayer = 2; // The layer to switch to when held (So the object doesn't move when the player is moving)
    private Rigidbody rb; // Rigidbody the script uses
    private float grabbedDis; // The distance in units between the player and the object when they inititally pick it up in order to maintain that distance
    private PhotonView netView; // PhotonView script reference
    private GameObject actionText; // Action text object reference
    private int startLayer; // The starting layer the object is on
	public float holdDis = 1; // The distance the object is held
	public ForceMode fMode = ForceMode.Acceleration; // The velocity mode the rigidbody uses when moving (can move regardless of mass)
	public string holding; // The player holding the object

	void Start () // Assigning variables for use at the start of the game
    {
        rb = GetComponent<Rigidbody>();
        netView = GetComponent<PhotonView>();
        actionText = GameObject.Find("ActionText");
        startLayer = gameObject.layer;
    }
	
	void FixedUpdate () // Physics Update
    {
        if (held) // If the player is holding the object
        {
			// Movement code (makes the object track the targets position and rotation)
            Vector3 move = target.position - rb.position;
            // The force aims at a point holdDis * grabbedDis ahead of the target. For example,
            // holdDis 0.5 and grabbedDis 4 aim 2 units in front of the camera.
            rb.AddForce((target.forward * holdDis * grabbedDis + move) * 50, fMode);

			RaycastHit hit = new RaycastHit();
			// Whenever Dad or Baby is found within 5 units above, a 0.5-radius sphere cast adds a
			// downward push on top of the follow force.
			if (Physics.SphereCast(transform.position, 0.5f, Vector3.up, out hit, 5))
			{
				if (hit.collider.gameObject.name == "Dad" || hit.collider.gameObject.name == "Baby")
				{
					rb.AddForce(Vector3.down * 75, fMode);
				}
			}

            if (Vector3.Distance(transform.position, target.position) > 5) // If the object is more then x units away from the player
            {
                actionText.SendMessage("ActionDone", "You Put Down the " + gameObject.name); // Set action to put down
                // Dropping goes through PutDown, so when online every copy releases the object.
                StartCoroutine(PutDown()); // Put down the object
            }
        }
    }

    void Update() // Every frame
    {
        if (Input.GetKeyDown("q") || Input.GetMouseButtonDown(0)) // If holding an object and the player hits q or left click
        {
            // Offline, anyone may drop the object. Online, only the client owning the holder's
            // PhotonView may drop it; holding must then name an active object.
            if (held == true && (!PhotonNetwork.connected || GameObject.Find(holding).GetComponent<PhotonView>().isMine)) // If this player is holding the object
            {
                if (gameObject.tag != "Grab") // If the object is not a interact > grab tagged object
                    actionText.SendMessage("ActionDone", "You Put Down the " + gameObject.name); // Set the action text to put down the current object
                else // If it is
                    actionText.SendMessage("ActionDone", "You Put Down the " + gameObject.name.Substring(0, gameObject.name.Length - 5)); // Set the action text to put down the object without the tag

				held = false; // The player is no longer holding the object
                StartCoroutine(PutDown()); // Put the object down
            }
        }
    }

    IEnumerator PickUp(Transform input) // The real pick up command when the player interacts with the object
    {
        if (PhotonNetwork.connected) // If photon is connected
            netView.RPC("RPCPickUp", PhotonTargets.All, input.gameObject.name); // Play function on all computers
        else
        {
            target = GameObject.Find(input.name + "Cam").transform; // Makes the target the camera of the player
            gameObject.layer = changeLayer; // Changes the layer
            rb.drag = dragAmt; // Changes the drag
            rb.useGravity = false; // Turns gravity off
            // held is set one frame after the layer and physics change, so FixedUpdate doesn't
            // start pulling in the same frame.
            yield return null; // Returns null to wait for next frame
            held = true; // The player is holding the object
            // This is clamped to 2..6 units: a grab from 1.2 away counts as 2, and one from 9 away
            // counts as 6.
            grabbedDis = Mathf.Clamp(Vector3.Distance(transform.position, input.position), 2, 6);
        }
    }

    [PunRPC]
    IEnumerator RPCPickUp(string inputName) // The received RPC fopr the PickUp IEnumerator
    {
        Transform input = GameObject.Find(inputName).transform; // Takes the string input and turns get the transform of the object it refers to

        target = GameObject.Find(input.name + "Cam").transform; // Makes the target the camera of the player
		// holdDis is set only on this networked path. Offline, it keeps whatever value was last
		// set.
		if (inputName == "Baby")
			holdDis = 0.5f;
		else
			holdDis = 1;
        // holding is set only here, and Update's ownership check relies on it when online.
        holding = inputName;
        gameObject.layer = changeLayer; // Changes the layer
        rb.drag = dragAmt; // Changes the drag
        rb.useGravity = false; // Turns gravity off
        yield return null; // Returns null to wait for next frame
        held = true; // The player is holding the object
        grabbedDis = Mathf.Clamp(Vector3.Distance(transform.position, input.position), 2, 6);
    }

    [PunRPC]
    IEnumerator PutDown() // The function for the player to put the object down when interacting with the object again or pressing q or left click
    {
        if (PhotonNetwork.connected) // If photon is connected
            netView.RPC("RPCPutDown", PhotonTargets.All); // Play function on all computers
        else
        {
            held = false; // No one is holding the object
            rb.drag = 0; // Changes the drag
            rb.useGravity = true; // Turns gravity on
            // The start layer comes back one frame after gravity and drag are restored.
            yield return null; // Returns null to wait for next frame
            gameObject.layer = startLayer; // Changes the layer
        }
    }

    [PunRPC]
    IEnumerator RPCPutDown() // The receiving RPC for PutDown
    {
        held = false; // No one is holding the object
        rb.drag = 0; // Changes the drag
        rb.useGravity = true; // Turns gravity on
        yield return null; // Returns null to wait for next frame
        gameObject.layer = startLayer; // Changes the layer
    }
}
