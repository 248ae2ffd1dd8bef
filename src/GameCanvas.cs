/*
 * Toggles screen recording from the UI and shows an indicator image while recording is off. isOpen
 * holds the current state and chooses the SwitchRec branch.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCanvas : MonoBehaviour
{
	public Image recImg;
	public GameObject HintObj;
	public TextMesh HintText;
	public bool isOpen = true;

	void Start()
	{
		// When the isFirstPlay preference is missing or zero, recording starts off.
		if (PlayerPrefs.GetInt("isFirstPlay", 0) == 0)
		{
			FirstRun();
		}
	}

	public void SwitchRec()
	{
		if (isOpen)
		{
			recImg.gameObject.SetActive(true);
			// Turning recording off also deletes the latest local video.
			ScreenRec.instance.StopRecoder();
			ScreenRec.instance.DeleteCurrent();
			Hint.instance.hintMsg("Screen Rec is off");
			isOpen = false;
		}
		else
		{
			// Microphone recording is stopped before screen recording starts.
			if (MicroPhoneInput.getInstance().IsRecording)
			{
				MicroPhoneInput.getInstance().StopMicroRecord();
			}
			recImg.gameObject.SetActive(false);
			ScreenRec.instance.StartRecoder();
			Hint.instance.hintMsg("Screen Rec is on");
			isOpen = true;
		}
	}

	public void FirstRun()
	{
		Debug.Log("GameCanvas FirstRun");
		recImg.gameObject.SetActive(true);
		ScreenRec.instance.StopRecoder();
		ScreenRec.instance.DeleteCurrent();
		isOpen = false;
	}
}
