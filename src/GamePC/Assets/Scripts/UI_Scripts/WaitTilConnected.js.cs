/*
 * Shows a button image and its text once Photon reports a connection, and hides an optional
 * connecting label at the same time. HideAgain reverses this. It also shows one of two
 * game-creation panels depending on the lobby's name.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class WaitTilConnected : MonoBehaviour {
	public Image img;

	public GameObject txt;

	public GameObject connectingText;

	public bool createBtn;

	public GameObject privateGame;

	public GameObject defaultGame;

	public WaitTilConnected() {
	}

	public virtual void Start() {
	}

	public virtual void OnConnectedToPhoton() {
		img.enabled = true;
		txt.SetActive(true);
		if (connectingText != null) {
			connectingText.SetActive(false);
		}
	}

	/// <summary>
	/// When createBtn is set, this also closes both creation panels before hiding the button.
	/// </summary>
	public virtual void HideAgain() {
		if (createBtn) {
			HideCreators();
		}
		img.enabled = false;
		txt.SetActive(false);
		if (connectingText != null) {
			connectingText.SetActive(true);
		}
	}

	public virtual void OnJoinedLobby() {
		if (createBtn) {
			HideCreators();
		}
	}

	public virtual void ShowGameCreator() {
		HideCreators();
		// Only a lobby named exactly Private gets the private panel, and any other lobby gets the
		// default one.
		if (PhotonNetwork.lobby.Name == "Private") {
			privateGame.SetActive(true);
		} else {
			defaultGame.SetActive(true);
		}
	}

	public virtual void HideCreators() {
		privateGame.SetActive(false);
		defaultGame.SetActive(false);
	}

	public virtual void Main() {
	}
}
