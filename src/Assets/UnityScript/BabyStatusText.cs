/*
 * Shows the baby's condition on UI text. Until a "Baby" object exists it keeps searching for it by
 * name each frame. It then picks the worst of sickness, heat and drownness, buckets it into five
 * levels and rewrites the health, oxygen and temperature readouts.
 */
using UnityEngine;

[System.Serializable]
public class BabyStatusText : UnityEngine.MonoBehaviour
{
	public string[] perfect;
	public string[] good;
	public string[] okay;
	public string[] bad;
	public string[] horrible;
	
	public UnityEngine.UI.Text statusTxt;
	public UnityEngine.UI.Text healthTxt;
	public UnityEngine.UI.Text tempTxt;
	public UnityEngine.UI.Text oxyTxt;
	
	public BabyStats babyStats;
	public GameObject baby;
	
	private float worstCondition;
	public int curCondition;
	public int lastCondition = -1;
	
	public void  Update ()
	{
		if (baby)
		{
			if (babyStats.sickness > babyStats.heat && babyStats.sickness > babyStats.drownness)
				{worstCondition = babyStats.sickness;}
			else if (babyStats.heat > babyStats.sickness && babyStats.heat > babyStats.drownness)
				{worstCondition = babyStats.heat;}
			else
				{worstCondition = babyStats.drownness;}
			
			// Buckets: 0–20 is 0, above 20 is 1, and so on to above 80 is 4; e.g. 45 gives 2.
			curCondition = 0;
			if (worstCondition > 20)
				{curCondition = 1;}
			if (worstCondition > 40)
				{curCondition = 2;}
			if (worstCondition > 60)
				{curCondition = 3;}
			if (worstCondition > 80)
				{curCondition = 4;}
			
			SetStatusText(curCondition);
			
			SetTexts();
		}
		else
		{
			baby = GameObject.Find("Baby");
			if (baby)
				babyStats = baby.GetComponent<BabyStats>();
		}
	}
	
	public void  SetStatusText ( int cc )
	{
		// Picking a new random phrase only when the level changes keeps the status line from
		// flickering every frame.
		if (cc != lastCondition)
		{
			lastCondition = cc;
		
			if (cc == 0)
				{statusTxt.text = "Status: " + perfect[Random.Range(0, perfect.Length)];}
			if (cc == 1)
				{statusTxt.text = "Status: " + good[Random.Range(0, good.Length)];}
			if (cc == 2)
				{statusTxt.text = "Status: " + okay[Random.Range(0, okay.Length)];}
			if (cc == 3)
				{statusTxt.text = "Status: " + bad[Random.Range(0, bad.Length)];}
			if (cc == 4)
				{statusTxt.text = "Status: " + horrible[Random.Range(0, horrible.Length)];}
		}
	}
	
	public void  SetTexts ()
	{
		// "f1" gives one decimal, e.g. sickness 12.34 shows "Health: 87.7%".
		healthTxt.text = "Health: " + (100 - babyStats.sickness).ToString ("f1") + "%";
		oxyTxt.text = "Oxygen: " + (100 - babyStats.drownness).ToString ("f1") + "%";
		// Maps heat 0–100 onto 97.5–107.5 F, e.g. heat 30 shows 100.5 F.
		tempTxt.text = "Temperature " + (97.5f + babyStats.heat / 10).ToString ("f1") + " F";
	}
}
