/*
 * Opens and closes a lid by rotating it for about a second and tagging it Open or Close. Offline
 * the toggle runs locally; online it goes as an RPC to every client, including this one.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ToiletLid : MonoBehaviour 
{
	public Vector3 rotAxis;
	public float timer;
	public PhotonView netView;
	
	public bool state;
	
	public void Start()
	{
		netView = GetComponent<PhotonView> ();
	}
	
	public IEnumerator Interact()
	{
		if(PhotonNetwork.connected == false)
		{
			state = !state;
			
			if (state) 
			{
				gameObject.tag = "Open";
				while(timer < 1 && state == true) 
				{
					transform.RotateAround (transform.position, rotAxis, Time.deltaTime * -85f);
					// timer holds progress from 0 to about 1, so reversing mid-swing turns back
					// only as far as the lid opened.
					timer += Time.deltaTime;
					yield return null;
				}
			}
			
			if (!state) 
			{
				gameObject.tag = "Close";
				while(timer > 0 && state == false) 
				{
					transform.RotateAround (transform.position, rotAxis, Time.deltaTime * 85f);
					timer -= Time.deltaTime;
					yield return null;
				}
			}
		}
		else
			netView.RPC ("RPCInteract", PhotonTargets.All);
	}
	
	[PunRPC] public IEnumerator RPCInteract()
	{
		state = !state;
		
		if (state) 
		{
			gameObject.tag = "Open";
			while(timer < 1 && state == true) 
			{
				transform.RotateAround (transform.position, rotAxis, Time.deltaTime * -83f);
				timer += Time.deltaTime;
				yield return null;
			}
		}
		
		if (!state) 
		{
			gameObject.tag = "Close";
			while(timer > 0 && state == false) 
			{
				transform.RotateAround (transform.position, rotAxis, Time.deltaTime * 83f);
				timer -= Time.deltaTime;
				yield return null;
			}
		}
	}
}
