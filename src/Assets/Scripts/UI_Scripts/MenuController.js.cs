/*
 * Switches among menu panels so that at most one is active, and handles closing, quitting, leaving
 * to the main menu and rematching. Each exit path is a coroutine that first tells an optional
 * fader to Fade, waits one second, and then acts. Leaving to the main menu also disconnects from
 * Photon before loading scene 0, while a rematch loads scene 0 through PhotonNetwork.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class MenuController : MonoBehaviour {
	public GameObject[] menus;

	public int curMenu;

	public GameObject menuCam;

	public bool waitToShow;

	public GameObject fader;

	public GameObject tabMenu;

	public MenuController() {
	}

	public virtual void Start() {
		DeactivateAll();
		// With waitToShow set, every panel stays hidden until something calls ChangeToMenu.
		if (!waitToShow) {
			ChangeToMenu(0);
		}
	}

	public virtual void TurnOff() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// val must be a valid index into menus.
	/// </summary>
	public virtual void ChangeToMenu(int val) {
		DeactivateAll();
		menus[val].SetActive(true);
		curMenu = val;
	}

	public virtual void DeactivateAll() {
		for (int i = 0; i < menus.Length; i++) {
			menus[i].SetActive(false);
		}
	}

	public virtual System.Collections.IEnumerator QuitGame() {
		if (fader) {
			fader.SendMessage("Fade");
		}
		yield return new WaitForSeconds(1);
		Application.Quit();
	}

	public virtual void CloseMenu() {
		DeactivateAll();
		gameObject.SetActive(false);
		if (menuCam) {
			menuCam.SetActive(false);
		}
	}

	public virtual System.Collections.IEnumerator QuitToMainMenu() {
		if (fader) {
			fader.SendMessage("Fade");
		}
		yield return new WaitForSeconds(1);
		PhotonNetwork.Disconnect();
		Application.LoadLevel(0);
	}

	public virtual System.Collections.IEnumerator Rematch() {
		if (fader) {
			fader.SendMessage("Fade");
		}
		yield return new WaitForSeconds(1);
		PhotonNetwork.LoadLevel(0);
	}

	public virtual void Main() {
	}
}
