/*
 * Survives a level load, then asks NetworkManager to run RematchReady and destroys itself so it
 * fires once.
 */
using UnityEngine;

[System.Serializable]
public class RematchHelper : MonoBehaviour
{
	public void Awake()
	{
		DontDestroyOnLoad (transform.gameObject);
	}

	public void OnLevelWasLoaded()
	{
		GameObject.Find("NetworkManager").SendMessage("RematchReady");

		Destroy (this.gameObject);
	}
}
