/*
 * Colours a button and its label to show whether the lobby just joined is the one named by
 * lobbyName. It uses the first colour pair on a match and the second pair otherwise.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class ButtonFade : MonoBehaviour {
	public Image btn;

	public Color btnCol1;

	public Color btnCol2;

	public Text txt;

	public Color txtCol1;

	public Color txtCol2;

	public string lobbyName;

	public ButtonFade() {
	}

	public virtual void OnJoinedLobby() {
		// The names must match exactly, including case.
		if (PhotonNetwork.lobby.Name.Equals(lobbyName)) {
			On();
		} else {
			Off();
		}
	}

	public virtual void On() {
		btn.color = btnCol1;
		txt.color = txtCol1;
	}

	public virtual void Off() {
		btn.color = btnCol2;
		txt.color = txtCol2;
	}

	public virtual void Main() {
	}
}
