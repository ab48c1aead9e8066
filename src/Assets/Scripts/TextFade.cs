using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TextFade : MonoBehaviour
{
	//--------------------------Basic Variables--------------------------
	private Text textComp;
	//how long to fade
	public float fadeTime;
	//fade on start
	public bool fadeOnStart;
	//delay before fading begins
	public float fadeDelay;
	//-------------------------------------------------------------------

	// GameObject init
	public virtual void Start()
	{
		textComp = GetComponent<Text> ();
		//fade on start if setting is active
		if (fadeOnStart)
			StartCoroutine(Fade());
	}
    public virtual IEnumerator Fade(){
        // Runs from 0 up to 1, or from 1 down to 0, and is used directly as the alpha.
        float timer=0;

        //initial delay before fading begins
        yield return new WaitForSeconds(fadeDelay);

        // The direction is chosen once from the current alpha. Fully clear fades in; anything else
        // fades out starting from full alpha, not from the current value.
        if(textComp.color.a <= 0){
            //fade from clear to visible
            while(timer < 1){
                Color newColor = textComp.color;
                newColor.a = timer;
                textComp.color = newColor;
                // With fadeTime 2 at 60 fps, each frame adds about 0.008, so the fade lasts about
                // two seconds. With fadeTime 0 the step is infinite and the loop ends after one
                // frame.
                timer += Time.deltaTime / fadeTime; //normalized transition wrt framerate
                yield return null;
            }
        }
        else{
            timer = 1; //reset timer
            
            //fade from visible to clear
            while(timer > 0){
                Color newColor = textComp.color;
                newColor.a = timer;
                textComp.color = newColor;
                timer -= Time.deltaTime / fadeTime; //normalized transition wrt framerate
                yield return null;
            }
        }

        yield break; //kill coroutine
    }

    public virtual void Main (){}
}
