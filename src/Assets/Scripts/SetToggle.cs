using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each flag picks which saved setting this toggle mirrors. If several flags are set, the last one
/// checked wins, because each overwrites isOn.
/// </summary>
[System.Serializable]
public class SetToggle	: MonoBehaviour 
{
//--------------------------Basic Variables--------------------------
	//toggle description flags
	public bool showFS;
	public bool showVS;
	public bool showAO;
	public bool showDOF;
	public bool showSS;
	public bool showDL;
	public bool showFXAA;
//-------------------------------------------------------------------
	
	// GameObject init
	public virtual void  Start (){
		//set each toggle to what it needs to visually be
		//based on the saved settings in PlayerPrefs
		if(showFS)
			GetComponent<Toggle>().isOn = Screen.fullScreen;
		if(showVS)
			GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("UseVSync",1) == 1;
		if(showAO)
			GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("UseAmbientOcclusion",0) == 1;
		if(showDOF)
			GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("UseDepthOfField",0) == 1;
		// With no default given, GetInt returns 0 here, so the toggle starts off when nothing is
		// saved.
		if(showSS)
			GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("UseSunShafts") == 1;
		if(showDL)
			GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("UseDL",0) == 1;
		if(showFXAA)
			GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("UseFXAA",0) == 1;
	}

	public virtual void Main() {}
}
