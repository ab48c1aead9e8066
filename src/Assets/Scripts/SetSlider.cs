using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Listener and slider both fall back to 0.75 when no volume is saved, not to the 1 used by
/// SetOptions.
/// </summary>
[System.Serializable]
public class SetSlider	: MonoBehaviour 
{
//--------------------------Basic Variables--------------------------
//-------------------------------------------------------------------

	// GameObject init
	public virtual void  Start (){
		// set the volume to whatever it needs to be
		AudioListener.volume = PlayerPrefs.GetFloat("MasterVolume", .75f);
		// set the slider's position to what is saved as the volume
		GetComponent<Slider>().value = PlayerPrefs.GetFloat("MasterVolume", .75f);

	}

	public void Main() {}
}
