/*
 * Confirmation panel that stores yes and no callbacks when shown, then runs the matching one and
 * hides when Yes or No is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PromitPanel : MonoBehaviour
{
	public static PromitPanel instance;

	public Text PromitText;

	private Action YesAct;

	private Action NoAct;

	private void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public void Promit(Action yes = null, Action no = null)
	{
		gameObject.SetActive(true);
		// Each call replaces both callbacks, so an earlier unanswered prompt's actions are
		// dropped.
		YesAct = yes;
		NoAct = no;
	}

	public void Yes()
	{
		if (YesAct != null)
		{
			YesAct();
		}
		gameObject.SetActive(false);
	}

	public void No()
	{
		if (NoAct != null)
		{
			NoAct();
		}
		gameObject.SetActive(false);
	}
}
