/*
 * Drives the HUD readout. In time-attack mode it shows elapsed time. In endless mode it shows the
 * hero's X distance. Updates stop when the run finishes or ends. Awake publishes the instance and
 * sets the mode label. OnEnable and OnDisable attach and detach the GameEvent handlers that set
 * the finish flag.
 */
using UnityEngine;

public class TimeCtrl : MonoBehaviour
{
    public static TimeCtrl instance;
    public TextMesh modeText;
    public TextMesh timeText;
    public float time = 0;
    private bool isFinish = false;
    public float totalProgress;
    public tk2dSprite sprite;
    public float progress
    {
        get
        {
            // The hero's X as a percentage of totalProgress, clamped to 0–100 and truncated. For
            // example, x 45 with total 200 gives 22.5, which becomes 22. A total of 0 gives
            // infinity for positive X, which is clamped to 100.
            float pro = HeroCtrl.instance.transform.position.x / totalProgress * 100;
            if (pro > 100)
                return 100;
            else if (pro < 0)
                return 0;
            else
                return (int)pro;

        }
    }


    public float distance
    {
        get
        {
            // Negative X counts as zero distance.
            float dis = HeroCtrl.instance.transform.position.x;
            if (dis < 0)
            {
                return 0;
            }
            return dis;

        }

    }


    void Awake()
    {
        instance = this;
        if (GlobalData.gameMode == GameModel.TIME_ATTACK)
        {
            modeText.text = "Time";
        }
        else if (GlobalData.gameMode == GameModel.ENDLESS)
        {
            modeText.text = "Dis";
        }
    }

    void OnEnable()
    {
        GameEvent.Instance.FinishRun += FinishRun;
        GameEvent.Instance.OverRun += OverRun;
    }

    void OnDisable()
    {
        GameEvent.Instance.FinishRun -= FinishRun;
        GameEvent.Instance.OverRun -= OverRun;
    }
    // Update is called once per frame
    void Update()
    {
        if (isFinish == false)
        {
            if (GlobalData.gameMode == GameModel.TIME_ATTACK)
            {
                // Uses scaled deltaTime, so the timer stands still while timeScale is 0.
                time += Time.deltaTime;
                timeText.text = time.ToString("0.000");
            }
            else if (GlobalData.gameMode == GameModel.ENDLESS)
            {
                timeText.text = distance.ToString("0.00");
            }
        }
    }



    void OverRun()
    {
        // Both end events freeze the display at its last value.
        isFinish = true;
    }

    void FinishRun()
    {
        isFinish = true;
    }
}
