/*
 * Saves a numbered PNG screenshot each time the C key is pressed, and raises the counter after
 * every capture.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScreenShoterino : MonoBehaviour {
	public int count;

	public ScreenShoterino() {
	}

	public virtual void Start() {
	}

	public virtual void Update() {
		if (Input.GetKeyDown("c")) {
			TakeShot();
		}
	}

	public virtual void TakeShot() {
		// The counter is padded to at least three digits, so a count of 7 saves Screenshot007.png.
		Application.CaptureScreenshot(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Screenshot", count.ToString("000")), ".png"));
		count++;
	}

	public virtual void Main() {
	}
}
