/*
 * Turns the minute hand at 6 degrees per second and the hour hand at 0.5 degrees per second about
 * this object's forward axis, once StartTime is called.
 */
using UnityEngine;

[System.Serializable]
public class ClockVisual : MonoBehaviour
{
	
	public Transform sHand;
	public Transform mHand;
	public Transform hHand;

	public bool started;
	
	public void  Start (){
		
	}

	public void  Update (){
		if(started)
		{
			// At 6 deg/s the minute hand turns fully in 60 s; the hour hand takes 720 s, 12 times
			// longer.
			mHand.Rotate(this.transform.forward, Time.deltaTime * 6, Space.World);
			hHand.Rotate(this.transform.forward, Time.deltaTime * 0.5f, Space.World);
		}
	}
	
	public void StartTime ()
	{
		started = true;
	}

}
