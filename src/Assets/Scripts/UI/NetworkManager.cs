using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NetworkManager	: MonoBehaviour 
{
//--------------------------Basic Variables--------------------------
	public string typeMName = "WhosYourDaddyP000001923948981273840";
	public string typePName = "WhosYourDaddyM00000192394898127384";
	public string gameName = "TestRoom1";
	
	public GameObject dadObj, babyObj;
	
	public Transform dadSpawnPos, babySpawnPos;
	
	public GameObject MenuObj, gameStateController, inGameMenu, itemSpawner;

	public GameObject gameJoiner; //for list

	public GameObject listObj; //for list

	/// <summary>
	/// These start empty rather than null so Length works before the first list arrives.
	/// </summary>
	private HostData[] tempHostList = new HostData[0], finalHostList = new HostData[0];

	private bool searching;

	public Text activeGamesText;
//-------------------------------------------------------------------

	// GameObject init
	public virtual void  Start (){
		MasterServer.ipAddress = "203.0.113.10";
		MasterServer.port = 23466;
		Network.natFacilitatorIP = "203.0.113.10";
		Network.natFacilitatorPort = 50005;
	}
	
	//start game (called by button)
	public virtual void  CreateGame (){
		// Accepts one client connection on port 25000, using NAT punchthrough.
		Network.InitializeServer(1, 25000, true);
		MasterServer.RegisterHost(typeMName, gameName);
		// Holding 1, 2 and 3 together starts play at once, without waiting for a client to
		// connect.
		if(Input.GetKey("1") && Input.GetKey("2") && Input.GetKey("3")){
			MenuObj.SendMessage("CloseMenu");
			Network.Instantiate(dadObj, dadSpawnPos.position, dadSpawnPos.rotation, 0 );
			gameStateController.SendMessage("StartClocks");

			itemSpawner.SendMessage("NetworkSpawnObjects");
		}
	}
	public virtual void  ChangeName ( string input  ){
		gameName = input;
	}
	
	public virtual IEnumerator  RefreshList (){
		RefreshMatchHostList();
		print("Refreshing List...");
		// The host list arrives later through OnMasterServerEvent. If it takes longer than half a
		// second, the previous list is shown.
		yield return new WaitForSeconds(.5f);
		//clear the list of current games
		foreach (Transform child in listObj.transform) {
			Destroy(child.gameObject);
		}
		//remove full games from the tempHostList
		RemoveFullGames();
		//parse the return buffer
		int gameCount = 0;
		// Null slots mark full games. gameCount, not i, sets the row so rows stay contiguous: the
		// third game shown sits at y -150.
		for (int i = 0; i < finalHostList.Length; i++) {
			if(finalHostList[i] != null){
				//instantiate a prefab looping through the current hosts
				GameObject tempJoiner = Instantiate(gameJoiner);

				//assign it to be a child of the list panel and map to the correct position 
				//(as a panel adjusts its children is order in the editor, NOT in the build)
				tempJoiner.transform.SetParent(listObj.transform, false);

				//position each game in the list
				tempJoiner.transform.localPosition = new Vector3(0, 0 - (gameCount * 75), 0);
				
				//display the name and send relevant data to the script for joining
				tempJoiner.SendMessage("SetName", finalHostList[i].gameName);
				tempJoiner.SendMessage("SetHostData", finalHostList[i]);

				gameCount++;
			}
		}
		// Counts every listed host, full ones included, padded to five digits: 12 shows as 00012.
		activeGamesText.text = tempHostList.Length.ToString("00000");
	}
	public virtual IEnumerator  StartMatchServer (){
		Network.InitializeServer(1, 25000, true);
		GenerateMatchName();
		MasterServer.RegisterHost(typeMName, gameName);
		if(Input.GetKey("1") && Input.GetKey("2") && Input.GetKey("3")){
			searching = false;
			MenuObj.SendMessage("ChangeToMenu",3);
			yield return new WaitForSeconds(3);
			Network.Instantiate(dadObj, dadSpawnPos.position, dadSpawnPos.rotation, 0 );
			gameStateController.SendMessage("StartClocks");

			itemSpawner.SendMessage("NetworkSpawnObjects");
		}
		else{
			//checks for no connections after a random delay to stop doubling
			//if a client was made in the process of this server being made
			yield return new WaitForSeconds(UnityEngine.Random.Range(4.0f,5.0f));
			// If no client has connected, the host registration is dropped and the search
			// restarts. It stops only if ToggleSearching cleared searching in the meantime.
			if(Network.connections.Length < 1)
			{
                DisconnectGame();
				StartCoroutine("BasicMatchmaking"); //retry for match
			}
		}
	}

	public virtual void  JoinServer ( HostData hostData  ){
		Network.Connect(hostData);
	}
	public virtual void  JoinProtectedServer ( HostData hostData ,   string pass  ){
		Network.Connect(hostData, pass);
	}
	
	public virtual void  RefreshPrivateHostList (){
		MasterServer.RequestHostList(typePName);
	}
	public virtual void  RefreshMatchHostList (){
		MasterServer.RequestHostList(typeMName);
	}
	
	public virtual void  OnMasterServerEvent ( MasterServerEvent msEvent  ){
		// Only HostListReceived replaces the list. Other events leave the previous list in place.
		if(msEvent == MasterServerEvent.HostListReceived)
			tempHostList = MasterServer.PollHostList();
	}
	public virtual void  RemoveFullGames (){
		if(tempHostList != null){
			// Keeps the same length and indices as tempHostList. Full games become null slots
			// rather than being removed, so readers must skip nulls.
			finalHostList = new HostData[tempHostList.Length]; 
			
			if(tempHostList.Length > 0)
				print(tempHostList[0]);
			for (int i = 0; i < tempHostList.Length; i++) {
				// A host is kept only while connectedPlayers is strictly below playerLimit.
				if(tempHostList[i].connectedPlayers < tempHostList[i].playerLimit)
					finalHostList[i] = tempHostList[i];
				else// cut games with 2 players
					finalHostList[i] = null;
			}
		}
	}
	
	/// <summary>
	/// Client side spawns the baby. The host spawns the dad and the items in OnPlayerConnected or
	/// StartMatchServer.
	/// </summary>
	public virtual IEnumerator  OnConnectedToServer (){
		MenuObj.SendMessage("ChangeToMenu",3);
		yield return new WaitForSeconds(3);
		Network.Instantiate(babyObj, babySpawnPos.position, Quaternion.identity, 0 );
		gameStateController.SendMessage("StartClocks");
	}
	
	/// <summary>
	/// Clearing searching stops BasicMatchmaking from starting another pass.
	/// </summary>
	public virtual IEnumerator  OnPlayerConnected (){
		searching = false;
		MenuObj.SendMessage("ChangeToMenu",3);
		yield return new WaitForSeconds(3);
		Network.Instantiate(dadObj, dadSpawnPos.position, Quaternion.identity, 0 );
		gameStateController.SendMessage("StartClocks");

		itemSpawner.SendMessage("NetworkSpawnObjects");
	}
	
	/// <summary>
	/// BabyCam and DadCam must both exist, each with NetworkMovement on itself and on its parent,
	/// or this throws before the menu changes. The host passes false to the baby and true to the
	/// dad; the client path passes the reverse.
	/// </summary>
	public virtual void  OnPlayerDisconnected (){
		GameObject baby = GameObject.Find("BabyCam");
		GameObject dad = GameObject.Find("DadCam");
		
		baby.SendMessage("TurnOffPlayer",false);
		baby.GetComponent<NetworkMovement>().enabled = false;

		baby.transform.parent.GetComponent<NetworkMovement>().enabled = false;
		
		dad.SendMessage("TurnOffPlayer",true);
		dad.GetComponent<NetworkMovement>().enabled = false;

		dad.transform.parent.GetComponent<NetworkMovement>().enabled = false;

		inGameMenu.SendMessage("ChangeToMenu",3);

		DisconnectGame();
	}
	public virtual void  OnDisconnectedFromServer (){
		// Only clients react here. The host side is handled in OnPlayerDisconnected.
		if(Network.isClient){
			GameObject baby = GameObject.Find("BabyCam");
			GameObject dad = GameObject.Find("DadCam");
			
			baby.SendMessage("TurnOffPlayer",true);
			baby.GetComponent<NetworkMovement>().enabled = false;

			baby.transform.parent.GetComponent<NetworkMovement>().enabled = false;
			
			dad.SendMessage("TurnOffPlayer",false);
			dad.GetComponent<NetworkMovement>().enabled = false;

			dad.transform.parent.GetComponent<NetworkMovement>().enabled = false;

			
			inGameMenu.SendMessage("ChangeToMenu",3);
		}
	}
	
	public virtual void  GenerateMatchName (){
	}
	
	public virtual void  DisconnectGame (){
		Network.Disconnect();
		// Also unregisters from the master server, so the game drops out of other players' lists.
		MasterServer.UnregisterHost();
	}

	// instead of generic refreshing, have a looping function
	// that will constly call for new hosts to join (from)
	public virtual void  ToggleSearching (){
		searching = !searching;
	}
	/// <summary>
	/// One pass asks for the list and waits a second for it. It then joins the first host that is
	/// not full, or becomes a host itself.
	/// </summary>
	public virtual IEnumerator  BasicMatchmaking (){
		// The request goes out before the searching check, so a stopped search still asks for one
		// list.
		RefreshMatchHostList();

		print("Searching...");

		//if you've stopped searching, break function
		if(!searching)
			yield break;

		yield return new WaitForSeconds(1);

		RemoveFullGames();
		for (int i = 0; i < finalHostList.Length; i++) {
			if(finalHostList[i] != null){
				JoinServer(finalHostList[i]);
				yield break;
			}
		}
		StartCoroutine(StartMatchServer()); // if list is empty
	}
	

	public virtual void  Main (){}
}
