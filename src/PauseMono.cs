/*
 * Pause menu actions. Pausing shows the overlay, sets timeScale to 0, pauses recording and hides
 * the back button. Each other action hides the overlay and restores timeScale to 1 before it
 * resumes recording or hands off to CameraMove_zh.
 */
using UnityEngine;

public class PauseMono : MonoBehaviour
{
    public GameObject Shadow;
    private bool IsPause = false;
    public GameObject BackBtn;
    public void PauseGame()
    {
        Debug.Log("pause game");
        Shadow.SetActive(true);
        IsPause = true;
        // With timeScale 0, scaled deltaTime is zero, so time-driven movement and timers stop.
        Time.timeScale = 0f;
		ScreenRec.instance.PauseRecoder();
        BackBtn.SetActive(false);
    }
    
    public void Continue()
    {
        this.Shadow.SetActive(false);
		BackBtn.SetActive(true);
        IsPause = false;
        Time.timeScale = 1f;
		ScreenRec.instance.ResumeRecoder();
    }

    public void Restart()
    {
        this.Shadow.SetActive(false);
		BackBtn.SetActive(true);
        IsPause = false;
        // Time is restored before the restart call so that the restarted run is not frozen.
        Time.timeScale = 1f;
        CameraMove_zh.Instance.BackToReStart();
    }
    
    public void Back()
    {
        this.Shadow.SetActive(false);
        IsPause = false;
        Time.timeScale = 1f;
        // Unlike Continue and Restart, this leaves BackBtn as it was.
        CameraMove_zh.Instance.Back();
    }
}
