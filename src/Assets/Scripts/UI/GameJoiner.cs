/*
 * Fills one game-list entry: it shows a trimmed room name, passes the full name to its join
 * button, and can tint that button green after whitening every JoinButton-tagged one.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameJoiner	: MonoBehaviour 
{
//--------------------------Basic Variables--------------------------
	
	public Text gameName;
	
	public GameObject joinBtn;
//-------------------------------------------------------------------

	public virtual void  SetName ( string input  ){
		// Drops the last 8 characters for display, so a 12-character name shows its first 4;
		// shorter input makes Substring throw.
		gameName.text = input.Substring(0,input.Length - 8);

		joinBtn.SendMessage("SetRoomName", input);
	}
	public virtual void  SetPrivateName ( string input  ){
		gameName.text = input.Substring(0,input.Length - 20);
		
		joinBtn.SendMessage("SetRoomName", input);
	}

	public virtual void  SetColor (){
		ClearAll();
		joinBtn.GetComponent<Image>().color = Color.green;
	}
	
	public virtual void  ClearAll (){
		GameObject[] btns = GameObject.FindGameObjectsWithTag("JoinButton");
		for (int i = 0; i < btns.Length; i++)
			btns[i].GetComponent<Image>().color = Color.white;
	}

	public virtual void  Main (){
	}
}
