/*
 * Draws a cooldown on a UI Image. The fill grows from empty to full over the given number of
 * seconds while the image fades in, and then the image fades out.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class Cooldown : MonoBehaviour {
	public Image img;

	public Cooldown() {
	}

	public virtual void Start() {
		img = GetComponent<Image>();
	}

	/// <summary>
	/// input is the length in seconds. At 2, the fill rises by deltaTime / 2 each frame and reaches
	/// 1 after about two seconds.
	/// </summary>
	public virtual System.Collections.IEnumerator ShowCooldown(float input) {
		img.fillAmount = 0;
		StartCoroutine(FadeIn());
		while (img.fillAmount < 1) {
			img.fillAmount += Time.deltaTime / input;
			yield return null;
		}
		StartCoroutine(FadeOut());
	}

	public virtual System.Collections.IEnumerator FadeIn() {
		// Both fades change alpha by twice deltaTime per frame, so each takes about half a second
		// and runs alongside the fill.
		while (img.color.a < 1.0f) {
			Color color = img.color;
			color.a = img.color.a + Time.deltaTime * 2;
			img.color = color;
			yield return null;
		}
	}

	public virtual System.Collections.IEnumerator FadeOut() {
		while (img.color.a > 0) {
			Color color = img.color;
			color.a = img.color.a - Time.deltaTime * 2;
			img.color = color;
			yield return null;
		}
	}

	public virtual void Main() {
	}
}
