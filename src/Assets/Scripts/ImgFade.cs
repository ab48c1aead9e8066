/*
 * Fades an Image's alpha over fadeTime seconds after fadeDelay, then can quit or load build scene
 * 1. Each Fade run flips fadingOut: true raises alpha from 0 to 1, and false lowers it from 1 to
 * 0. A second Fade started during a running one reverses direction and ends the older loop,
 * because each loop checks the flag every frame. QuitOnFade and LoadOnFade arm those end actions.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ImgFade : MonoBehaviour
{
    public float fadeTime;
    public bool fadeOnStart;
    public float fadeDelay;
    public bool quitOnFade;
    public bool loadOnFade;
    public bool fadingOut;
    private UnityEngine.UI.Image imgComp;
    public virtual void Start()
    {
        this.imgComp = this.GetComponent<UnityEngine.UI.Image>();
        if (this.fadeOnStart)
        {
            this.StartCoroutine(Fade());
        }

        this.imgComp.enabled = true;
    }

    public virtual IEnumerator Fade()
    {
        float timer = 0;
        yield return new WaitForSeconds(this.fadeDelay);
        this.fadingOut = !this.fadingOut;
        if (this.fadingOut)
        {
            while (timer < 1 && this.fadingOut)
            {
                UnityEngine.Color fadeColor = this.imgComp.color;
                fadeColor.a = timer;
                this.imgComp.color = fadeColor;
                // The timer advances by the frame's share of fadeTime. For example, with fadeTime
                // 2 at 60 frames per second, alpha grows about 0.008 per frame and reaches 1 after
                // 2 s.
                timer += Time.deltaTime / this.fadeTime;
                yield return null;
            }

            if (this.quitOnFade)
            {
                print("Quitting...");
                Application.Quit();
            }

            if (this.loadOnFade)
            {
                print("Loading...");
                Application.LoadLevel(1);
            }
        }
        else
        {
            timer = 1;
            while (timer >= 0 && !this.fadingOut)
            {
                UnityEngine.Color fadeColor = this.imgComp.color;
                fadeColor.a = timer;
                this.imgComp.color = fadeColor;
                timer -= Time.deltaTime / this.fadeTime;
                yield return null;
            }

            if (this.quitOnFade)
            {
                print("Quitting...");
                Application.Quit();
            }

            if (this.loadOnFade)
            {
                print("Loading...");
                Application.LoadLevel(1);
            }
        }
    }

    public virtual void QuitOnFade()
    {
        this.quitOnFade = true;
    }

    public virtual void LoadOnFade()
    {
        this.loadOnFade = true;
    }

    public virtual void Main()
    {
    }
}
