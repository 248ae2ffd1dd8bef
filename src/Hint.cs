/*
 * Shows one global message popup that hides itself after one second unless autohide is false. The
 * component registers itself as the static instance and starts hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Hint : MonoBehaviour
{
	public static Hint instance;

	public Text hintText;

	public RectTransform image;

	public RectTransform text;

	private void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public void hintMsg(string msg, bool autohide = true)
	{
		hintText.text = msg;
		gameObject.SetActive(true);
		// Cancelling the pending hide first lets a new message restart the one-second timer
		// instead of being hidden by an older one.
		StopCoroutine("waitForDisplay");
		if (autohide)
		{
			StartCoroutine("waitForDisplay");
		}
	}

	public void adjustHint()
	{
		image.sizeDelta = new Vector2(925f, 170f);
		text.sizeDelta = new Vector2(925f, 103f);
	}

	public void hideHint()
	{
		gameObject.SetActive(false);
	}

	private IEnumerator waitForDisplay()
	{
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}
}
