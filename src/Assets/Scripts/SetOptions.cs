using UnityEngine;

/// <summary>
/// Applies the saved settings once at start. With nothing saved, antialiasing is off, vsync is on
/// every frame and volume is full.
/// </summary>
[System.Serializable]
public class SetOptions	: MonoBehaviour 
{
//--------------------------Basic Variables--------------------------
//-------------------------------------------------------------------

	// GameObject init
	public virtual void  Start (){
		//get anti-aliasing setting (this seems to just work without using image effects)
		QualitySettings.antiAliasing = PlayerPrefs.GetInt("AntiAliasing",0);
		
		// get vsync setting
		QualitySettings.vSyncCount = PlayerPrefs.GetInt("UseVSync", 1);
		
		// get master volume
		AudioListener.volume = PlayerPrefs.GetFloat("MasterVolume", 1f);
		
	}

	// Per-frame update logic
	public virtual void  Update (){}

	public virtual void  Main (){}
}
