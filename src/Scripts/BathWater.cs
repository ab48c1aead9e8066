/*
 * Raises and lowers a water surface and tells the Baby object whether it is drowning. Interact
 * toggles filling or draining, Update watches for the level crossing drownHeight, and DrownBaby
 * sends DrowningOn only while the water is that high and babyIn is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BathWater : MonoBehaviour 
{
	public float fillSpeed;
	public float emptySpeed;
	
	float curHeight;
	float startHeight;
	
	public float fullHeight;
	public float drownHeight;

	public bool babyIn = false;
	
	GameObject baby;

	bool drownable;

	bool lastFrameState;
	
	public IEnumerator Start()
	{
		startHeight = transform.position.y;
		curHeight = startHeight;

		yield return new WaitForSeconds (2);

		baby = GameObject.Find ("Baby");
	}

	public void Update()
	{
		if(curHeight >= drownHeight)
			drownable = true;
		else
			drownable = false;

		// Reacts only when the level crosses drownHeight; lastFrameState starts false, so water
		// already that high triggers on the first frame.
		if(drownable != lastFrameState)
			DrownBaby ();

		lastFrameState = drownable;
	}
	
	bool state;
	
	public IEnumerator Interact ()
	{
		state = !state;
		
		// A new call flips state, which ends the loop of any earlier call still running.
		if (state == true)
			while (curHeight < fullHeight && state == true) 
			{
				MoveWater(fillSpeed);
				yield return null;
			}
		else
			while(curHeight > startHeight && state == false) 
			{
				MoveWater(-emptySpeed);
				yield return null;
			}
	}
	
	public void MoveWater(float speed)
	{
		// The step is speed times frame time: 0.6 at 60 fps moves 0.01, so the level can overshoot
		// by one step.
		transform.position = new Vector3 (transform.position.x, transform.position.y + speed * Time.deltaTime, transform.position.z);
		
		curHeight = transform.position.y;
	}

	public void DrownBaby()
	{
		if(baby == null)
			baby = GameObject.Find ("Baby");

		if(drownable && babyIn)
		{
			baby.SendMessage("DrowningOn");
		}
		else
		{
			baby.SendMessage("DrowningOff");
		}
	}

	public void ToggleBaby()
	{
		babyIn = !babyIn;
	}
}
