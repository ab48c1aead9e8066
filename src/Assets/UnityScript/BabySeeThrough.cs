/*
 * Once SetAsSee is called, tints this renderer's occlusion colour every frame. The tint blends
 * from the first to the second colorRange entry according to the highest of the grandparent
 * BabyStats' sickness, drownness and heat.
 */
using UnityEngine;

[System.Serializable]
public class BabySeeThrough : UnityEngine.MonoBehaviour
{	
	private bool isSeeThrough = false;
	
	private BabyStats babyStat;
	
	private float highVal;
	
	public Color[] colorRange;
	private Renderer rend;
	
	public void  Start ()
	{
		rend = GetComponent<Renderer>();
	}
	
	public void  Update ()
	{
		if (isSeeThrough)
		{	
			// Ties on the top two values fall through to heat.
			if (babyStat.sickness > babyStat.drownness && babyStat.sickness > babyStat.heat)
				{highVal = babyStat.sickness;}
			else if (babyStat.drownness > babyStat.sickness && babyStat.drownness > babyStat.heat)
				{highVal = babyStat.drownness;}
			else
				{highVal = babyStat.heat;}
		
			// Stats run 0 to 100, so 50 gives the midpoint colour; colorRange needs at least two
			// entries.
			rend.material.SetColor("_OcclusionColor", Color.Lerp(colorRange[0], colorRange[1], highVal / 100));
		}
	}
	
	public void  SetAsSee ()
	{
		isSeeThrough = true;
		
		babyStat = transform.parent.parent.GetComponent<BabyStats>();
	}
}
