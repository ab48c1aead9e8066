/*
 * Switches between a set of lights and one fallback light, saving the choice under UseDL in
 * PlayerPrefs. Ambient intensity rises to 1.5 while only the fallback light is on. Start applies
 * the saved choice, which defaults to the full set.
 */
using UnityEngine;

[System.Serializable]
public class LightHolder : MonoBehaviour
{
    public GameObject[] lights;
    public GameObject singleLight;
    public virtual void Start()
    {
        this.ToggleLights(PlayerPrefs.GetInt("UseDL", 1) == 1);
    }

    public virtual void ToggleLights(bool input)
    {
        for (int i = 0; i < this.lights.Length; i++)
        {
            // Null entries are skipped, so empty inspector slots are allowed.
            if (this.lights[i] != null)
            {
                this.lights[i].SetActive(input);
            }
        }

        this.singleLight.SetActive(!input);
        if (!input)
        {
            PlayerPrefs.SetInt("UseDL", 0);
            RenderSettings.ambientIntensity = 1.5F;
        }
        else
        {
            PlayerPrefs.SetInt("UseDL", 1);
            RenderSettings.ambientIntensity = 1F;
        }
    }

    public virtual void ToggleValue()
    {
        if (PlayerPrefs.GetInt("UseDL", 1) == 1)
            PlayerPrefs.SetInt("UseDL", 0);
        else
            PlayerPrefs.SetInt("UseDL", 1);
        this.ToggleLights(PlayerPrefs.GetInt("UseDL", 1) == 1);
    }

    public virtual void Main()
    {
    }
}
