/*
 * Counts `timeToDestroy` down by frame time and then destroys its GameObject; a value of zero or
 * less destroys it on the coroutine's first step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DestroyTimer : MonoBehaviour
{
	public float timeToDestroy;

	public void  Start (){
	
		StartCoroutine_Auto(DestroyTime());
	
	}
	
	public IEnumerator DestroyTime (){
		
		while(timeToDestroy > 0)
		{
			timeToDestroy -= Time.deltaTime;
			yield return null;
		}
		
		Destroy(gameObject);
		
	}

}
