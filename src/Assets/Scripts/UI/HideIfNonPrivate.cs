/*
 * When a lobby is joined, shows the mask graphic and two text objects only if the lobby is named
 * Private, and hides them otherwise; Start must cache the Mask first.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HideIfNonPrivate	: MonoBehaviour 
{
//--------------------------Basic Variables--------------------------
//-------------------------------------------------------------------
	
	public GameObject txt,txt2;
	private Mask mask;
	

	public virtual void  Start (){
		mask = GetComponent<Mask>();
	}

	public virtual void  OnJoinedLobby (){
		if(PhotonNetwork.lobby.Name == "Private")
			Show();
		else
			Hide();
	}

	public virtual void  Show (){
		mask.showMaskGraphic = true;
		txt.SetActive(true);
		txt2.SetActive(true);
		
	}

	public virtual void  Hide (){
		mask.showMaskGraphic = false;
		txt.SetActive(false);
		txt2.SetActive(false);
		
	}

	public virtual void  Main (){}
}
