/*
 * Runs the options screen. It steps through the display's supported resolutions and applies the
 * chosen one with the chosen full-screen flag, and sets vsync, antialiasing and master volume
 * directly. Most choices are stored in PlayerPrefs. The post-effect toggles only save 0 or 1 and
 * ask the main camera to RefreshFX, leaving the camera's own script to apply them. Stepping
 * resolutions changes only the label and index until SetRes runs.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class OptionsController : MonoBehaviour
{
    public Text resText;
    private UnityEngine.Resolution[] allRes;
    private int curRes;
    private bool useFullScreen;
    public Text aaText;
    public virtual void Start()
    {
        this.useFullScreen = Screen.fullScreen;
        this.allRes = Screen.resolutions;
        this.resText.text = Screen.width + " x " + Screen.height;
        for (int i = 0; i < this.allRes.Length; i++)
        {
            // Keeps the last entry matching the current size. If none matches, curRes stays 0
            // while the label still shows the current size.
            if (this.allRes[i].width == Screen.width && this.allRes[i].height == Screen.height)
            {
                this.curRes = i;
            }
        }

        this.aaText.text = QualitySettings.antiAliasing + "x";
        // The shown value comes from the saved AntiAliasing key, which is 0 if never saved.
        this.aaText.text = PlayerPrefs.GetInt("AntiAliasing", 0).ToString() + "x";
    }

    public virtual void ToggleVSync(bool isOn)
    {
        // A vSyncCount of 1 waits for every vertical blank, and the saved value is the count
        // itself, 0 or 1.
        if (isOn)
            QualitySettings.vSyncCount = 1;
        else
            QualitySettings.vSyncCount = 0;
        PlayerPrefs.SetInt("UseVSync", QualitySettings.vSyncCount);
    }

    public virtual void ToggleSunShafts(bool isOn)
    {
        PlayerPrefs.SetInt("UseSunShafts", isOn ? 1 : 0);
        UnityEngine.Camera.main.gameObject.SendMessage("RefreshFX");
    }

    public virtual void ToggleDepthOfField(bool isOn)
    {
        PlayerPrefs.SetInt("UseDepthOfField", isOn ? 1 : 0);
        Camera.main.SendMessage("RefreshFX");
    }

    public virtual void ToggleFXAA(bool isOn)
    {
        PlayerPrefs.SetInt("UseFXAA", isOn ? 1 : 0);
        Camera.main.SendMessage("RefreshFX");
    }

    public virtual void ToggleAmbientOcclusion(bool isOn)
    {
        PlayerPrefs.SetInt("UseAmbientOcclusion", isOn ? 1 : 0);
        Camera.main.SendMessage("RefreshFX");
    }

    public virtual void SetRes()
    {
        Screen.SetResolution(this.allRes[this.curRes].width, this.allRes[this.curRes].height, this.useFullScreen);
    }

    public virtual void LowerAA()
    {
        // Steps down the 8, 4, 2, 0 sample ladder. At 0, or at a value not on the ladder, the
        // setting is unchanged but is still shown and saved.
        if (QualitySettings.antiAliasing == 2)
            QualitySettings.antiAliasing = 0;
        else if (QualitySettings.antiAliasing == 4)
            QualitySettings.antiAliasing = 2;
        else if (QualitySettings.antiAliasing == 8)
            QualitySettings.antiAliasing = 4;
        this.aaText.text = QualitySettings.antiAliasing.ToString() + "x";
        PlayerPrefs.SetInt("AntiAliasing", QualitySettings.antiAliasing);
    }

    public virtual void RaiseAA()
    {
        if (QualitySettings.antiAliasing == 0)
            QualitySettings.antiAliasing = 2;
        else if (QualitySettings.antiAliasing == 2)
            QualitySettings.antiAliasing = 4;
        else if (QualitySettings.antiAliasing == 4)
            QualitySettings.antiAliasing = 8;
        this.aaText.text = QualitySettings.antiAliasing.ToString() + "x";
        PlayerPrefs.SetInt("AntiAliasing", QualitySettings.antiAliasing);
    }

    public virtual void LowerResText()
    {
        // The bounds keep curRes inside allRes, and with no resolutions both steppers do nothing.
        if (this.curRes > 0)
        {
            this.curRes--;
            this.resText.text = this.allRes[this.curRes].width + " x " + this.allRes[this.curRes].height;
        }
    }

    public virtual void ToggleFullScreen(bool isOn)
    {
        this.useFullScreen = isOn;
    }

    public virtual void ControlVolume(float val)
    {
        AudioListener.volume = val;
        PlayerPrefs.SetFloat("MasterVolume", val);
    }

    public virtual void RaiseResText()
    {
        if (this.curRes < this.allRes.Length - 1)
        {
            this.curRes++;
            this.resText.text = this.allRes[this.curRes].width + " x " + this.allRes[this.curRes].height;
        }
    }

    public virtual void Main()
    {
    }
}
