using UnityEngine;
using UnityStandardAssets.ImageEffects;

[System.Serializable]
public class SpecFXHelper	: MonoBehaviour 
{
//--------------------------Secondary Variables--------------------------
	private bool useSS; //use sun shafts
	private bool useDOF; //use depth of field
	private bool useAO; //use ambient occlusion
//-------------------------------------------------------------------
//--------------------------External Object Locations--------------------------
	public SunShafts ssComp;
	public DepthOfField dofComp;
	public ScreenSpaceAmbientObscurance aoComp;
	
	public Antialiasing fxaaComp;
//-------------------------------------------------------------------
//--------------------------Basic Variables--------------------------
//-------------------------------------------------------------------

	// GameObject init
	public virtual void Start () { RefreshFX();}

	/// <summary>
	/// Can be called again after settings change to reapply them. All four effect fields must be
	/// assigned, or this throws before the later effects are set.
	/// </summary>
	public virtual void RefreshFX (){
		//enable/disable the image effects based upon what is saved as a PlayerPref
		ssComp.enabled = PlayerPrefs.GetInt("UseSunShafts",0) == 1;
		
		dofComp.enabled = PlayerPrefs.GetInt("UseDepthOfField",0) == 1;
		
		aoComp.enabled = PlayerPrefs.GetInt("UseAmbientOcclusion",0) == 1;
		
		// An effect is on only when its saved value is exactly 1. Any other value, including the
		// default 0, turns it off.
		fxaaComp.enabled = PlayerPrefs.GetInt("UseFXAA",0) == 1;
		
	}

	public virtual void Main() {}
}
