/*
 * Stores in PlayerPrefs whether the disclaimer was seen. When skip is set and it was seen, the
 * script loads build scene 1 one frame after start.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CheckDisclaimer : MonoBehaviour
{
    public bool skip;
    public virtual void Start()
    {
        // The key defaults to 0, so the first run never skips.
        int saw = PlayerPrefs.GetInt("PADisclaimer", 0);
        if (saw == 1 && this.skip)
        {
            this.StartCoroutine(SkipDisclaimer());
        }
    }

    public virtual void SawDisclaimer()
    {
        PlayerPrefs.SetInt("PADisclaimer", 1);
    }

    public virtual IEnumerator SkipDisclaimer()
    {
        yield return null;
        Application.LoadLevel(1);
    }

    public virtual void Main()
    {
    }
}
