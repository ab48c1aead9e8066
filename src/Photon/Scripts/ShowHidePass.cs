/*
 * Switches an InputField between plain and masked text, turning txt off and then back on one frame
 * later after each change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class ShowHidePass : MonoBehaviour
{
	InputField iField;
	public GameObject txt;

	// Use this for initialization
	public void Start()
	{
		iField = GetComponent<InputField>();
	}

	/// <summary>
	/// True shows the characters and false masks them.
	/// </summary>
	public void Switch(bool input)
	{
		if(input == true)
			StartCoroutine(Show());
		else
			StartCoroutine(Hide());
	}

	public IEnumerator Show()
	{
		iField.contentType = InputField.ContentType.Standard;
		txt.SetActive (false);
		
		yield return null;
		txt.SetActive (true);
	}

	public IEnumerator Hide()
	{
		iField.contentType = InputField.ContentType.Password;
		txt.SetActive (false);

		yield return null;
		txt.SetActive (true);
	}
}
