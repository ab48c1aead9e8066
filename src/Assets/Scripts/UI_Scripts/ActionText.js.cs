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

	public virtual System.Collections.IEnumerator ActionDone(string input) {
		txt.text = input;
		float a;
		Color color;
		Color color1 = color = txt.color;
		color1.a = a = startAlpha;
		txt.color = color = color1;
		yield return new WaitForSeconds(1.5f);
		while (txt.color.a > 0) {
			float a1;
			Color color2;
			Color color3 = color2 = txt.color;
			color3.a = a1 = color2.a - Time.deltaTime / 2;
			txt.color = color2 = color3;
			yield return null;
		}
	}

	public virtual void PlaySound(int input) {
		aud.clip = clips[input];
		aud.Play();
	}

	public virtual void Main() {
	}
}
