/*
 * Stores a room name set through SetRoomName and joins it when pressed: in the Private lobby it
 * hands the name to the NetworkManager object and highlights itself, and otherwise it joins the
 * Photon room directly.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class JoinButton	: MonoBehaviour 
{
//--------------------------Basic Variables--------------------------
	
	public string roomName;
	public string password;
//-------------------------------------------------------------------

	// GameObject init
	public virtual void  Start (){
	}
	
	public virtual void  JoinGame (){
		//tell NetworkManager to start doing a menu-based connect
		if(PhotonNetwork.lobby.Name == "Private"){
			GameObject netMan = GameObject.Find("NetworkManager");
			netMan.SendMessage("ChangeJoinGameName", roomName);
			netMan.SendMessage("TurnOnJoinPrivate");	

			// Whitening every JoinButton-tagged button first leaves only this one green.
			ClearAll();
			GetComponent<Image>().color = Color.green;
		}
		else{
			PhotonNetwork.JoinRoom(roomName);
		}
	}
	
	public virtual void  SetRoomName ( string input  ){
		roomName = input;
	}
	public virtual void  SetPassword ( string input  ){
		password = input;
	}
	
	public virtual void  ClearAll (){
		GameObject[] btns = GameObject.FindGameObjectsWithTag("JoinButton");
		for (int i = 0; i < btns.Length; i++)
			btns[i].GetComponent<Image>().color = Color.white;
	}

	public virtual void  Main (){}
}
