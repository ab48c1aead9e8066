/*
 * Keyboard and mouse controls for switching between two player sides and a set of extra cameras. V
 * swaps ownership and camera and audio between the baby and dad sides, but only while no extra
 * camera is chosen. Number keys go through Cams, R reloads scene 0, and a left click saves a
 * screenshot. curCam and babyCam are the shared state: curCam holds the chosen camera index or 99.
 * babyCam flips on each V press and picks which side's view Cams brings back.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ToggleOwners : MonoBehaviour {
	public GameObject[] babyobjs;

	public Camera babycam;

	public GameObject[] dadobjs;

	public Camera dadcam;

	public AudioListener babyAud;

	public AudioListener dadAud;

	public GameObject[] cams;

	public int curCam;

	public bool babyCam;

	public ToggleOwners() {
		// 99 means no extra camera is chosen, and both the V toggle and Cams test for that value.
		curCam = 99;
	}

	public virtual void Start() {
	}

	public virtual void Update() {
		if (Input.GetKeyDown("v") && curCam == 99) {
			ToggleBaby();
			ToggleDad();
			babyCam = !babyCam;
		}
		if (Input.GetKeyDown("r")) {
			Application.LoadLevel(0);
		}
		if (Input.GetKeyDown("1")) {
			Cams(1);
		}
		if (Input.GetKeyDown("2")) {
			Cams(2);
		}
		if (Input.GetKeyDown("3")) {
			Cams(3);
		}
		if (Input.GetKeyDown("4")) {
			Cams(4);
		}
		if (Input.GetKeyDown("5")) {
			Cams(5);
		}
		if (Input.GetMouseButtonDown(0)) {
			// The millisecond timestamp gives each click its own file name, so quick clicks do not
			// overwrite one another.
			Application.CaptureScreenshot(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Screenshot_", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff")), ".png"));
			print("ScreenShotTaken");
		}
	}

	public virtual void ToggleBaby() {
		for (int i = 0; i < babyobjs.Length; i++) {
			babyobjs[i].SendMessage("ToggleOwner");
		}
		babycam.enabled = !babycam.enabled;
		babyAud.enabled = !babyAud.enabled;
	}

	public virtual void ToggleDad() {
		for (int i = 0; i < dadobjs.Length; i++) {
			dadobjs[i].SendMessage("ToggleOwner");
		}
		dadcam.enabled = !dadcam.enabled;
		dadAud.enabled = !babyAud.enabled;
	}

	public virtual void DadCam(bool input) {
		dadcam.enabled = input;
		dadAud.enabled = input;
	}

	public virtual void BabyCam(bool input) {
		babycam.enabled = input;
		babyAud.enabled = input;
	}

	/// <summary>
	/// Keys 1 to 3 turn on only cams[input - 1] and store that index. Keys 4 and 5 turn on the dad
	/// or baby view without changing curCam. Pressing the key of the chosen camera again works as a
	/// toggle back. For example, pressing 2 when curCam is 1 hides cams[1], brings back the side
	/// that babyCam names, and resets curCam to 99.
	/// </summary>
	public virtual void Cams(int input) {
		if (input - 1 != curCam) {
			DadCam(false);
			BabyCam(false);
			if (input <= 3) {
				for (int i = 0; i < cams.Length; i++) {
					if (i == input - 1) {
						cams[i].SetActive(true);
					} else {
						cams[i].SetActive(false);
					}
				}
				curCam = input - 1;
			}
			if (input == 4) {
				DadCam(true);
				BabyCam(false);
			}
			if (input == 5) {
				BabyCam(true);
				DadCam(false);
			}
		} else {
			if (curCam <= 3) {
				cams[curCam].SetActive(false);
				if (babyCam) {
					BabyCam(true);
				} else {
					DadCam(true);
				}
				curCam = 99;
			}
			if (curCam == 4 || curCam == 5) {
				if (babyCam) {
					BabyCam(true);
				} else {
					DadCam(true);
				}
			}
		}
	}

	public virtual void Main() {
	}
}
