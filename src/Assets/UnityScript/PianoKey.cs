/*
 * Makes a networked piano key: Interact broadcasts an RPC. Each client plays the note and pushes
 * the key 0.03 along local z. Update eases the key back to its start position.
 */
using UnityEngine;

[System.Serializable]
public class PianoKey : UnityEngine.MonoBehaviour
{
	public AudioSource aud;
	public PhotonView netView;
	
	public Vector3 startPos;
	
	public void  Start ()
	{
		aud = GetComponent<AudioSource>();
		netView = GetComponent<PhotonView>();
		
		startPos = transform.localPosition;
	}
	
	public void  Update ()
	{
		// Factor 15·deltaTime returns about a quarter of the offset per frame at 60 fps.
		transform.localPosition = Vector3.Lerp(transform.localPosition, startPos, Time.deltaTime * 15);
	}
	
	public void  Interact ()
	{
		netView.RPC("RPCInteract", PhotonTargets.All);
	}
	
	[PunRPC]
	public void  RPCInteract ()
	{
		aud.Play();
	
		Vector3 pos = transform.localPosition;
		pos.z = pos.z + 0.03f;
		transform.localPosition = pos;
	}
}
