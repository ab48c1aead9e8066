/*
 * Saves the lowest graphics choices to PlayerPrefs, turning off sun shafts, depth of field,
 * ambient occlusion, antialiasing, vsync and the full light set. It then tints its own Image
 * green. Only the saved values change here, so other scripts must read them to apply them.
 */
using UnityEngine;

[System.Serializable]
public class LowMode : MonoBehaviour
{
    private UnityEngine.UI.Image img;
    public virtual void Start()
    {
        this.img = this.GetComponent<UnityEngine.UI.Image>();
    }

    public virtual void SetToLow()
    {
        PlayerPrefs.SetInt("UseSunShafts", 0);
        PlayerPrefs.SetInt("UseDepthOfField", 0);
        PlayerPrefs.SetInt("UseAmbientOcclusion", 0);
        PlayerPrefs.SetInt("AntiAliasing", 0);
        PlayerPrefs.SetInt("UseVSync", 0);
        PlayerPrefs.SetInt("UseDL", 0);
        this.img.color = Color.green;
    }

    public virtual void Main()
    {
    }
}
