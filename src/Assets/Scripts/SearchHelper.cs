/*
 * Cycles a UI Text through its original string plus zero to three dots, one step each time more
 * than speed seconds have built up; Start caches the Text and the string that Update relies on.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SearchHelper	: MonoBehaviour 
{
//--------------------------Basic Variables--------------------------
	public float speed;
	private float timer;
	private Text textComp;
	private string startText;
	private int count;
//-------------------------------------------------------------------

	// GameObject init
	public virtual void  Start (){
		textComp = GetComponent<Text>();
		startText = textComp.text;
	}

	// Per-frame update logic
	public virtual void  Update (){
		timer += Time.deltaTime;
		if(timer > speed)
		{
			if(count == 0)
			{
				textComp.text = startText;
				count++;
			}
			else if(count == 1)
			{
				textComp.text = startText + ".";
				count++;
			}
			else if(count == 2)
			{
				textComp.text = startText + ".." ;
				count++;
			}
			else if(count == 3)
			{
				textComp.text = startText + "...";
				count = 0;
			}
			// Zeroing instead of subtracting speed discards any overshoot.
			timer = 0;
		}

	}

	public virtual void  Main (){}
}
