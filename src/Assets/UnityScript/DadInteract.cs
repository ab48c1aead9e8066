/*
 * Sends interactions to every client over RPC. When the first name minus its last five characters
 * is "Knife", each client plays the hit sound and locks this player's movement for two seconds.
 */
using UnityEngine;

[System.Serializable]
public class DadInteract : UnityEngine.MonoBehaviour
{
	public AudioSource aud;
	
	
	public PhotonView netView;
	
	
	public void  Start ()
	{
		netView = GetComponent<PhotonView>();
	}
	
	public void  UseInteract ( string[] input )
	{
		if (PhotonNetwork.connected){
			// PhotonTargets.All runs the RPC on the sender as well, so the local player also hears
			// and feels the stab.
			netView.RPC("RPCUseInteract", PhotonTargets.All, input[0], input[1]);	}
	}
	
	[PunRPC]
	public void  RPCUseInteract ( string input1, string input2)
	{
		// Strips a five-character suffix before comparing, e.g. a ten-character name beginning
		// "Knife".
		if (input1.Substring(0, input1.Length - 5) == "Knife")
		{
			aud.Play();
			
			gameObject.SendMessage("Stabbed");
		}
	}
	
	public System.Collections.IEnumerator  Stabbed ()
	{
		UnityStandardAssets.Characters.FirstPerson.FirstPersonController controlScript = GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
		
		// The enabled check means a second stab during the lockout does not extend it.
		if (controlScript.enabled)
		{
			controlScript.enabled = false;
			yield return new WaitForSeconds(2);
			controlScript.enabled = true;
		}
	}
}
