/*
 * Runs the Photon session for a two-player match: it connects, joins a lobby, creates or joins
 * public rooms and password-named private rooms, draws the room list as buttons, and runs the
 * rematch and spawn sequence. When a second player arrives, the master closes the room, hands
 * master status to a random player and calls Rematch on both clients. After that, RematchReady
 * leads to RematchAdd on every client, and when the count reaches two the master calls
 * RespawnPlayers. The master spawns as the dad and the other client as the baby. Room updates are
 * cached in roomsList and redrawn by RefreshList or RefreshPrivateList.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class PhotonNetworkManager : MonoBehaviour
{
	public string typeMName = "WhosYourDaddyP000001923948981273840"; //game type of matches
	public string typePName = "WhosYourDaddyM00000192394898127384"; //game type of private games
	public string gameName = "TestRoom1";
	public string gameNum;

	public GameObject dadObj;
	public GameObject babyObj;

	public Transform dadSpawnPos;
	public Transform babySpawnPos;

	public GameObject menuObj;
	public GameObject gameStateController;
	public GameObject inGameMenu;
	public GameObject itemSpawner;
	public GameObject gameJoiner;
	public GameObject listObj;

	public Text activeGamesText;

	/// <summary>
	/// Set in Start; every RPC this class sends goes through it.
	/// </summary>
	public PhotonView netView;

	/// <summary>
	/// Counts RematchAdd calls received; respawning happens only when it equals 2.
	/// </summary>
	public int rmCount;
	/// <summary>
	/// Set true only when this client spawns the dad; MirrorCam reads it.
	/// </summary>
	public bool isDad;

	public GameObject rematcher;

	public RectTransform scrollSize;

	public GameObject fader;

	public string version;

	public bool devCommands;

	public string curLobby;

	/// <summary>
	/// Raw typed passwords; they reach the network only padded, hashed and inside a room name.
	/// </summary>
	public string privatePass;
	public string privateJoinPass;

	/// <summary>
	/// Full listed private room name, hash suffix included.
	/// </summary>
	public string joinGameName;
	public GameObject joinGameButton;

	public string searchInput;

	public GameObject joinErrorObj;
	
		
	/// <summary>
	/// Cached so a search change can redraw without a new server update; null until the first
	/// update.
	/// </summary>
	RoomInfo[] roomsList;
	bool searching;

	public void Start()
	{
		netView = GetComponent<PhotonView>();
	}

	public void ConnectToPhoton()
	{
		PhotonNetwork.ConnectUsingSettings (version);

		// Both rates are per second.
		PhotonNetwork.sendRate = 50;
		PhotonNetwork.sendRateOnSerialize = 50;
	}

	public void ChangeSearch(string input)
	{
		searchInput = input;
		RefreshPrivateList ();
	}

	public void ChangeJoinGameName(string input)
	{
		joinGameName = input;
	}

	public void TurnOnJoinPrivate()
	{
		joinGameButton.SetActive (true);
	}
	
	public void DisconnectFromPhoton()
	{
		PhotonNetwork.Disconnect ();
	}

	[PunRPC] public void Rematch()
	{
		if(!PhotonNetwork.isMasterClient)
			PhotonNetwork.SetMasterClient (PhotonNetwork.player);

		Instantiate (rematcher);

		menuObj.SetActive (true);
		menuObj.SendMessage ("Rematch");
	}

	public IEnumerator RematchReady()
	{
		// A frame passes before and after the menus are deactivated, so RematchAdd goes out only
		// once this client's menus are off.
		yield return null;
		menuObj.SendMessage ("DeactivateAll");
		yield return null;

		// Sent to all, this client included, so each client's rmCount rises once per ready client.
		netView.RPC ("RematchAdd", PhotonTargets.All);

	}

	public void JoinRandomMatch()
	{
		PhotonNetwork.JoinRandomRoom ();
	}

	[PunRPC] public IEnumerator RematchAdd()
	{
		rmCount++;
		// Equality test: only the second call acts, and later calls do nothing.
		if(rmCount == 2)
		{
			menuObj.SendMessage("ChangeToMenu", 3);

			yield return new WaitForSeconds(2);

			fader.SendMessage("Fade");

			yield return new WaitForSeconds(1);

			// Both clients fade, but only the master spawns, so players are created once.
			if(PhotonNetwork.isMasterClient)
				RespawnPlayers ();
		}
	}

	public IEnumerator CreateGame()
	{
		GenerateGameName ();

		RoomOptions newRoomOptions = new RoomOptions ();
		newRoomOptions.isOpen = true;
		newRoomOptions.isVisible = true;
		// OnPhotonPlayerConnected closes and hides the room once the second player arrives.
		newRoomOptions.maxPlayers = 2;
		
		PhotonNetwork.CreateRoom (gameName + gameNum, newRoomOptions, PhotonNetwork.lobby);

		yield return new WaitForSeconds (1);

		if(devCommands == true)
		{
			// With devCommands on, holding 1, 3 and 5 one second after creation spawns this client
			// alone as the dad; holding 1, 3 and 4 spawns the baby.
			if(Input.GetKey("1") && Input.GetKey("3") && Input.GetKey("5"))
			{
				menuObj.SendMessage("CloseMenu");
				PhotonNetwork.Instantiate("dadObj", dadSpawnPos.position, dadSpawnPos.rotation, 0);
				gameStateController.SendMessage("StartClocks");
				itemSpawner.SendMessage("NetworkSpawnObjects");
				
				isDad = true;
			}
			else if(Input.GetKey("1") && Input.GetKey("3") && Input.GetKey("4"))
			{
				menuObj.SendMessage("CloseMenu");
				PhotonNetwork.Instantiate("babyObj", babySpawnPos.position, babySpawnPos.rotation, 0);
				gameStateController.SendMessage("StartClocks");
				itemSpawner.SendMessage("NetworkSpawnObjects");
			}
		}
	}

	public void SetPass(string input)
	{
		privatePass = input;
	}

	public void SetJoinPass(string input)
	{
		privateJoinPass = input;
	}

	public void CreatePrivateGame()
	{
		GenerateGameName ();

		RoomOptions newRoomOptions = new RoomOptions ();
		newRoomOptions.isOpen = true;
		newRoomOptions.isVisible = true;
		newRoomOptions.maxPlayers = 2;

		string[] lobbyProperties = new string[2];
		lobbyProperties [0] = "Private";
		lobbyProperties [1] = "Main";

		string gamePass = privatePass;

		// Pads to at least 12 characters: abc becomes abcXXXXXXXXX, and longer passwords stay
		// unchanged.
		for(int x = privatePass.Length; x < 12; x++)
		{
			gamePass += "X";
		}
		// The salt is the name without the suffix, which JoinPrivateServer rebuilds by cutting off
		// the last 12 characters.
		gamePass = HashPass (gameName + gameNum, gamePass);

		PhotonNetwork.CreateRoom (gameName + gameNum + gamePass, newRoomOptions, PhotonNetwork.lobby);
	}

	// The room list shows every room name, so a private room carries a salted hash of its password, 12 characters long.
	string HashPass(string room, string pass)
	{
		// 6 derived bytes become two hex digits each with dashes between them; removing the dashes
		// leaves exactly 12 characters.
		byte[] hash = new System.Security.Cryptography.Rfc2898DeriveBytes (pass, System.Text.Encoding.UTF8.GetBytes (room), 10000).GetBytes (6);
		return System.BitConverter.ToString (hash).Replace ("-", "");
	}

	public void ChangeName(string input)
	{
		gameName = input;
	}

	public void OnReceivedRoomListUpdate()
	{
		// PUN callback; the list is cached and redrawn by the method matching the current lobby.
		roomsList = PhotonNetwork.GetRoomList ();

		if(PhotonNetwork.lobby.Name == "Private")
			RefreshPrivateList ();
		else
			RefreshList ();
	}

	public void JoinALobby()
	{
		PhotonNetwork.JoinLobby (new TypedLobby(curLobby, LobbyType.Default));
	}

	public void ChangeLobby(string input)
	{
		curLobby = input;
		JoinALobby ();
	}
	
	public void OnConnectedToMaster()
	{
		JoinALobby ();
	}

	public void RefreshList()
	{
		// Old rows are cleared first so refreshes don't stack.
		foreach(Transform child in listObj.transform)
		{
			Destroy (child.gameObject);
		}
		
		int objCount = 0;
		int activeGames = 0;
		
		if(roomsList != null)
		{
			foreach(var roomInfo in roomsList)
			{
				if(roomInfo.playerCount < roomInfo.maxPlayers)
				{
					GameObject joinedGame = Instantiate(gameJoiner);
					
					joinedGame.transform.SetParent (listObj.transform, false);
					// Rows stack 75 units apart: the third row (objCount 2) sits at y = -150.
					joinedGame.transform.localPosition = new Vector3 (0, 0 - (objCount * 75), 0);
					
					joinedGame.SendMessage("SetName", roomInfo.name);
					
					objCount++;
				}
				activeGames++;
			}
		}
		
		// Content height follows the row count, e.g. 4 rows give 550 by 300.
		scrollSize.sizeDelta = new Vector2 (550, 75 * objCount);

		// Shows listed rooms only, zero-padded: 7 becomes 00007.
		activeGamesText.text = objCount.ToString("00000");
	}

	public void OnPhotonJoinRoomFailed()
	{
		// A wrong password hashes to a name no room has, so in the Private lobby a failed join is
		// reported as a wrong password.
		if(PhotonNetwork.lobby.Name == "Private" && PhotonNetwork.inRoom == false)
			joinErrorObj.SendMessage ("ActionDone", "Wrong password!");
		
		Debug.Log ("IncorrectPassword");
	}

	public void RefreshPrivateList()
	{
		print ("Refreshing List...");

		foreach(Transform child in listObj.transform)
		{
			Destroy (child.gameObject);
		}
		
		int objCount = 0;
		int activeGames = 0;

		if(roomsList != null)
		{
			foreach(var roomInfo in roomsList)
			{
				// The else below binds to the inner if, so full rooms are always skipped and an
				// empty search lists every open room.
				if(roomInfo.playerCount < roomInfo.maxPlayers)
				if(searchInput != string.Empty)
				{
					// Case-insensitive prefix match; the length check keeps Substring from
					// throwing on short names.
					if(roomInfo.name.Length >= searchInput.Length && roomInfo.name.Substring(0, searchInput.Length).ToLower() == searchInput.ToLower())
					{
						GameObject joinedGame = Instantiate(gameJoiner);
						
						joinedGame.transform.SetParent (listObj.transform, false);
						joinedGame.transform.localPosition = new Vector3 (0, 0 - (objCount * 75), 0);
						
						joinedGame.SendMessage("SetPrivateName", roomInfo.name);

						if(roomInfo.name.Equals(joinGameName))
							joinedGame.SendMessage("SetColor");

						objCount++;
					}
				}
				else
				{
					GameObject joinedGame = Instantiate(gameJoiner);
					
					joinedGame.transform.SetParent (listObj.transform, false);
					joinedGame.transform.localPosition = new Vector3 (0, 0 - (objCount * 75), 0);
					
					joinedGame.SendMessage("SetPrivateName", roomInfo.name);

					if(roomInfo.name.Equals(joinGameName))
						joinedGame.SendMessage("SetColor");
					
					objCount++;
				}
				activeGames++;
			}
		}
		
		scrollSize.sizeDelta = new Vector2 (550, 75 * objCount);
		
		activeGamesText.text = objCount.ToString("00000");
	}

	public void JoinServer(string roomName)
	{
		PhotonNetwork.JoinRoom (roomName);
	}

	public void JoinPrivateServer()
	{
		string gamePass = privateJoinPass;
		
		for(int x = privateJoinPass.Length; x < 12; x++)
		{
			gamePass += "X";
		}
		// joinGameName must be at least 12 characters long or Substring throws; the join finds a
		// room only when the rehash equals the listed suffix.
		gamePass = HashPass (joinGameName.Substring (0, joinGameName.Length - 12), gamePass);

		print (joinGameName.Substring (0, joinGameName.Length - 12) + gamePass);
		PhotonNetwork.JoinRoom (joinGameName.Substring (0, joinGameName.Length - 12) + gamePass);
	}
	
	public void OnJoinedRoom()
	{
	}

	/// <summary>
	/// Runs on the non-master client; the 5-second wait before the fade happens only here.
	/// </summary>
	[PunRPC] public IEnumerator PlayerSpawnBaby()
	{
		menuObj.SendMessage("CloseMenu");

		PhotonNetwork.Instantiate("babyObj", babySpawnPos.position, babySpawnPos.rotation, 0);
		gameStateController.SendMessage("StartClocks");

		yield return new WaitForSeconds (5f);

		fader.SendMessage ("Fade");
	}

	[PunRPC] public void PlayerSpawnDad()
	{
		menuObj.SendMessage("CloseMenu");

		PhotonNetwork.Instantiate("dadObj", dadSpawnPos.position, dadSpawnPos.rotation, 0);
		itemSpawner.SendMessage("NetworkSpawnObjects");
		fader.SendMessage ("Fade");
		gameStateController.SendMessage("StartClocks");
		gameStateController.SendMessage("ChooseChores");

		isDad = true;
	}

	public void RespawnPlayers()
	{
		if(PhotonNetwork.isMasterClient == true)
		{
			netView.RPC ("PlayerSpawnBaby", PhotonTargets.Others);
			// On the master branch the master spawns itself locally as the dad. The non-master
			// branch needs StartCoroutine because an iterator's body doesn't run when it is called
			// directly.
			PlayerSpawnDad ();
		}
		else
		{
			netView.RPC ("PlayerSpawnDad", PhotonTargets.Others);
			StartCoroutine (PlayerSpawnBaby ());
		}
	}

	public void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		if(PhotonNetwork.isMasterClient)
		{
			// Hiding and closing the room keeps a third player out.
			PhotonNetwork.room.open = false;
			PhotonNetwork.room.visible = false;
			// The integer Range excludes 2, so index 0 or 1 becomes master.
			PhotonNetwork.SetMasterClient(PhotonNetwork.playerList[Random.Range(0,2)]);

			netView.RPC("Rematch", PhotonTargets.All);
		}
	}

	public IEnumerator OnPhotonPlayerDisconnected()
	{
		if(PhotonNetwork.isMasterClient)
		{
			// Each camera still present gets movement disabled on itself and its parent and
			// switches to its win camera.
			GameObject bCam = GameObject.Find("BabyCam");
			GameObject dCam = GameObject.Find("DadCam");

			gameStateController.SendMessage("DisableInGameUI");

			if(bCam)
			{
				bCam.SendMessage("TurnOffPlayer");
				bCam.GetComponent<NetworkMovement>().enabled = false;
				bCam.transform.parent.GetComponent<NetworkMovement>().enabled = false;
				bCam.SendMessage("ActivateWinCam");
			}

			if(dCam)
			{
				dCam.SendMessage("TurnOffPlayer");
				dCam.GetComponent<NetworkMovement>().enabled = false;
				dCam.transform.parent.GetComponent<NetworkMovement>().enabled = false;
				dCam.SendMessage("ActivateWinCam");
			}

			// If neither camera exists, it waits 3 seconds and retries through
			// SomeoneDisconnected.
			if(!bCam && !dCam)
			{
				yield return new WaitForSeconds(3);
				StartCoroutine("SomeoneDisconnected");
			}

			inGameMenu.SendMessage("ChangeToMenu", 3);
		}
	}

	public void SomeoneDisconnected()
	{
		if(PhotonNetwork.isMasterClient)
		{
			GameObject bCam = GameObject.Find("BabyCam");
			GameObject dCam = GameObject.Find("DadCam");

			if(bCam)
			{
				bCam.SendMessage("TurnOffPlayer");
				bCam.GetComponent<NetworkMovement>().enabled = false;
				bCam.transform.parent.GetComponent<NetworkMovement>().enabled = false;
				bCam.SendMessage("ActivateWinCam");
			}

			if(dCam)
			{
				dCam.SendMessage("TurnOffPlayer");
				dCam.GetComponent<NetworkMovement>().enabled = false;
				dCam.transform.parent.GetComponent<NetworkMovement>().enabled = false;
				dCam.SendMessage("ActivateWinCam");

			}
			
			inGameMenu.SendMessage("ChangeToMenu", 3);
		}
	}

	public void GenerateGameName()
	{
		// The upper bound is excluded, so values run from 0 to 99999998, padded to 8 digits: 42
		// becomes 00000042.
		gameNum = Random.Range (0, 99999999).ToString("00000000");
	}
	
	public void DisconnectGame()
	{
		PhotonNetwork.LeaveRoom ();
	}

	public void ToggleSearching()
	{
		searching = !searching;
	}
}
