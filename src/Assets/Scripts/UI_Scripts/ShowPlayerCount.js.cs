/*
 * Writes the Photon player count, padded to five digits such as 00042, to a Text on every physics
 * step.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class ShowPlayerCount : MonoBehaviour {
	public Text txt;

	public ShowPlayerCount() {
	}

	public virtual void Start() {
	}

	public virtual void FixedUpdate() {
		txt.text = PhotonNetwork.countOfPlayers.ToString("00000");
	}

	public virtual void Main() {
	}
}
