/*
 * Rotates this object about the world x axis at -0.16667 degrees per second for 600 seconds, about
 * 100 degrees in all, then stops.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DayToNight : MonoBehaviour
{
	
	public void  Start (){
		
		StartCoroutine_Auto(Turn());
		
	}
	
	public IEnumerator Turn ()
	{
		var timer = 0.0f;
		while(timer < 600)
		{
			transform.Rotate(Vector3.right * -0.16667f * Time.deltaTime, Space.World);
			timer += Time.deltaTime;
			yield return null;
		}
	}

}
