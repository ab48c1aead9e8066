/*
 * Tracks three 0–100 danger meters for the baby: sickness, heat and drownness. It advances them
 * each frame from the sick, cooking and drowning flags. Whichever meter is highest drives the body
 * colour, the local health bar and the bloom intensity. Other objects flip the flags through
 * MakeSick, Cooking/Drowning On/Off, Heal and Shocked. The first meter to pass 100 calls Dead,
 * which reports the win and starts the death sequence once.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class BabyStats : UnityEngine.MonoBehaviour
{
	//baby stats
	public float sickness;
	public float drownness;
	public float heat;
	
	public bool sick;
	public bool cooking;
	public bool drowning;
	
	//effect stuff
	public Renderer babyRend;
	public Color healthyColor;
	public Color sickColor;
	public Color burntColor;
	public Color drownColor;
	
	public UnityStandardAssets.ImageEffects.Bloom bloomEffect;
	
	public GameObject sizzleSound;
	
	//ending stuff
	public GameObject mainCam;
	public GameObject deathCam;
	
	public UnityStandardAssets.Characters.FirstPerson.FirstPersonController controlScript;
	public GameObject babyModel;
	
	public GameObject soSad;
	public GameObject smokeEffect;
	
	public GameObject headBone;
	
	private bool dead = false;
	public float sicknessFactor;
	
	public GameObject gameStateController;
	
	
	public UnityEngine.UI.Image healthObj;
	public Color healthyCol;
	public Color dyingCol;
	
	public void  Start ()
	{
		gameStateController = GameObject.Find("GameStateController");
	
		// Only the locally owned baby gets a health bar; on other clients healthObj stays null and
		// the bar updates below are skipped.
		if (GetComponent<PhotonView>().isMine)
		{
			healthObj = GameObject.Find("HealthObj").GetComponent<UnityEngine.UI.Image>();
			healthObj.enabled = true;
		}
		
		GameObject.Find("Cooldown").GetComponent<UnityEngine.UI.Image>().enabled = true;
	}
	
	public void  Update ()
	{
		//working baby.
		if (sick)
		{
			// sicknessFactor is points per second, e.g. 3 gives about 33 seconds from 0 to 100.
			sickness = sickness + (sicknessFactor * Time.deltaTime);
		}
		
		if (cooking)
		{
			// Heat rises 10/s while cooking and falls 20/s otherwise, stopping once it is at or
			// below 0; the last step can overshoot slightly negative.
			heat = heat + (10 * Time.deltaTime);
		}
		else if (!(heat <= 0))
		{
			heat = heat - (Time.deltaTime *20);
		}
		
		if (drowning)
		{
			// Drowning adds 6/s, about 17 seconds to pass 100; leaving the water resets it
			// instantly rather than decaying.
			drownness = drownness + (6 * Time.deltaTime);
		}
		else
		{
			drownness = 0;
		}
		
		//the color changes
		if (sickness >= heat && sickness >= drownness)
		{
			babyRend.material.SetColor("_Color", Color.Lerp(healthyColor, sickColor, sickness / 100));
			
			if (healthObj)
			{
				healthObj.color = Color.Lerp(healthyCol, dyingCol, sickness / 100);
 				healthObj.fillAmount = 1 - (sickness / 100);
			}
			
			// Bloom is 0.25 at 0, reaches 0 at 1 and hits the -2 clamp at 9, so the effect
			// saturates early.
			bloomEffect.bloomIntensity = Mathf.Clamp(0.25f - (sickness / 100) * 25, -2, 0.25f);
		}
		else if (drownness >= sickness && drownness >= heat)
		{
			babyRend.material.SetColor("_Color", Color.Lerp(healthyColor, drownColor, drownness / 100));
			
			if (healthObj)
			{
				healthObj.color = Color.Lerp(healthyCol, dyingCol, drownness / 100);
 				healthObj.fillAmount = 1 - (drownness / 100);
			}
			
			bloomEffect.bloomIntensity = Mathf.Clamp(0.25f - (drownness / 100) * 25, -2, 0.25f);
		}
		else
		{
			babyRend.material.SetColor("_Color", Color.Lerp(healthyColor, burntColor, heat / 100));
			
			if (healthObj)
			{
				healthObj.color = Color.Lerp(healthyCol, dyingCol, heat / 100);
 				healthObj.fillAmount = 1 - (heat / 100);
			}
			
			bloomEffect.bloomIntensity = Mathf.Clamp(0.25f - (heat / 100) * 25, -2, 0.25f);
		}
		
		
		//checking if dead.
		if (drownness > 100 && !dead)
		{
			Dead();
		}
		if (sickness > 100 && !dead)
		{
			Dead();
		}
		if (heat > 100 && !dead)
		{
			Instantiate(smokeEffect, transform.position, transform.rotation);
			Dead();
		}
	}
	
	public void  MakeSick ( float factor )
	{
		// Factors accumulate: a factor of 1 followed by MakeSick(2) gives 3 per second until
		// MakeHealthy resets it to 1.
		sicknessFactor = sicknessFactor + factor;
		
		
		
		if (!sick)
		{	sick = true;	}
	}
	
	public void  MakeHealthy ()
	{
		if (!dead)
		{
			sick = false;
			sicknessFactor = 1;
		}
	}
	
	/// <summary>
	/// Coroutine that removes sickness at 5/s for input/5 seconds, about input points in total;
	/// e.g. Heal(20) runs about 4 seconds. It is clamped at 0.
	/// </summary>
	public IEnumerator  Heal ( float input )
	{
		float timer = 0;
		
		while (timer * 5 < input)
		{
			sickness = sickness - (Time.deltaTime * 5);
			
			if (sickness < 0)
			{	sickness = 0;	}
			
			timer = timer + Time.deltaTime;
			
			yield return null;
		}
	}
	
	public void  CookingOn ()
	{
		cooking = true;
		Instantiate(sizzleSound, transform.position, transform.rotation);
	}
	
	public void  CookingOff ()
	{
		cooking = false;
	}
	
	public void  DrowningOn ()
	{
		drowning = true;
	}
	
	public void  DrowningOff ()
	{
		drowning = false;
	}
	
	public IEnumerator  Shocked ()
	{
		float timer = 0;
		
		// Sets cooking and adds about 100 heat over half a second; cooking stays on until
		// CookingOff is called.
		cooking = true;
		
		while (timer < 0.5f)
		{
			heat = heat + 200 * Time.deltaTime;
			timer = timer + Time.deltaTime;
			yield return null;
		}
	}
	
	/// <summary>
	/// Reports BabyWins to the game state object and switches to the death camera. It disables
	/// player control and forwards Death to the model and head bone.
	/// </summary>
	public void  Dead ()
	{
		if (healthObj){ healthObj.enabled = false; }
		
		dead = true;
		
		gameStateController.SendMessage("BabyWins");
		
		deathCam.SetActive(true);
		
		controlScript.enabled = false;
		
		babyModel.SendMessage("Death");
		headBone.SendMessage("Death");
	}
}
