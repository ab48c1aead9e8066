/*
 * Keeps a mirror camera off except while the local player's own character is inside its trigger.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MirrorCam : MonoBehaviour 
{
	public Transform mainCam;

	public PhotonNetworkManager netManager;

	Camera thisCam;

	public IEnumerator Start()
	{
		thisCam = GetComponent<Camera>();

		netManager = GameObject.Find ("NetworkManager").GetComponent<PhotonNetworkManager> ();

		yield return new WaitForSeconds (1);

		// The camera is switched off one second after start.
		thisCam.enabled = false;
	}

	public void OnTriggerEnter(Collider other)
	{
		// & binds tighter than ||, so this reads as (Dad and local dad) or (Baby and local baby).
		if(other.gameObject.name == "Dad" & netManager.isDad == true || other.gameObject.name == "Baby" & netManager.isDad == false)
			thisCam.enabled = true;
	}

	public void OnTriggerExit(Collider other)
	{
		if(other.gameObject.name == "Dad" & netManager.isDad == true || other.gameObject.name == "Baby" & netManager.isDad == false)
			thisCam.enabled = false;
	}
}
