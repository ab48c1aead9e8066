/*
 * Shows a short action message on a UI Text and plays one of a set of clips on the same object's
 * AudioSource. The message holds at startAlpha for 1.5 seconds and then fades out.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class ActionText : MonoBehaviour {
	public float startAlpha;

	public AudioClip[] clips;

	private Text txt;

	private AudioSource aud;

	public ActionText() {
		startAlpha = 1.0f;
	}

	public virtual void Start() {
		txt = GetComponent<Text>();
		aud = GetComponent<AudioSource>();
	}

	/// <summary>
	/// The waits only work when this is started with StartCoroutine. Alpha drops by half of
	/// deltaTime each frame, so a fade from 1.0 takes about two seconds.
	/// </summary>
	public virtual System.Collections.IEnumerator ActionDone(string input) {
		txt.text = input;
		Color color = txt.color;
		color.a = startAlpha;
		txt.color = color;
		yield return new WaitForSeconds(1.5f);
		while (txt.color.a > 0) {
			color = txt.color;
			color.a = color.a - Time.deltaTime / 2;
			txt.color = color;
			yield return null;
		}
	}

	/// <summary>
	/// input indexes clips directly, so it must lie between 0 and clips.Length - 1.
	/// </summary>
	public virtual void PlaySound(int input) {
		aud.clip = clips[input];
		aud.Play();
	}

	public virtual void Main() {
	}
}
