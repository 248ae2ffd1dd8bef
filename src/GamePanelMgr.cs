/*
 * Drives the in-game pop-up panels: a first-play tutorial, the revive panel, and one shared panel
 * that shows either a failed run or a finished run. It also shares the recorded gameplay video.
 * Game events reach the handlers bound in OnEnable, and both the FinishRun and OverRun events lead
 * to FinishRun, which may ask whether to keep the screen recording before ShowFinishPanel runs. A
 * death waits briefly, then either offers a revive or ends the run. Pausing is done through
 * Time.timeScale, and button handlers set it back to 1. A static instance lets other scripts reach
 * this panel.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using cn.sharesdk.unity3d;
using cn.sharerec;

public class GamePanelMgr : MonoBehaviour
{
    public Transform revivePanel;
    public Transform overPanel;
    public tk2dUIItem reviveConfirmBtn;
    public tk2dUIItem reviveCloseBtn;
    public tk2dUIItem reviveWatchAdBtn;
    public tk2dUIItem overRestartBtn;
    public tk2dUIItem overShareBtn;
    public tk2dUIItem overBackAdBtn;
    public tk2dUIItem nextLevelBtn;

    public Transform overobj;
    public Transform finishobj;

    public GameObject reviveHint;
    public TextMesh reviveTimesText;
    public TextMesh overProgerssText;
    public tk2dSprite endTitleText;

    public TextMesh finishTimeText;
    public TextMesh finishTimeShadowText;
    public TextMesh noAdText;
    public GameObject CanvasShadow;

    public delegate void CallBack();
    private CallBack action;

    /// <summary>
    /// Static, so it keeps counting across scene reloads; every third over or finish panel shown
    /// (counts 3, 6, 9) also calls TJSDK.ShowInterstitial.
    /// </summary>
    public static int OverCount = 0;

    /// <summary>
    /// Free revives left, copied from GlobalData.reviveTimes in Awake and spent by the confirm and
    /// close buttons of the revive panel.
    /// </summary>
    private int reviveTimes;

    /// <summary>
    /// Ad revives left. It starts at 1 in Awake and drops when an ad ends with ShowSuccess or
    /// Close, but not on NoAd.
    /// </summary>
    private int watchAdsTimes;


    public GameObject ShareVideoPanel;
    public GameObject ShareInputPanel;
    public InputField inputField;
    public Button shareInputBtn;

    public static GamePanelMgr instance;
    private AndroidJavaObject tjTool;

    public bool isFinish;
    private static Action cb;

    /// <summary>
    /// Sets per-scene state before Start runs: the static instance, the hidden shadow, both revive
    /// budgets, the Java helper used for share toasts, and the share result callback.
    /// </summary>
    void Awake()
    {
        instance = this;
        CanvasShadow.gameObject.SetActive(false);
        watchAdsTimes = 1;
        reviveTimes = GlobalData.reviveTimes;
        tjTool = new AndroidJavaObject("com.tjutil.Tools");
        ShareSDK.Instance.shareHandler = OnShareResultHandler;
        // The lambda reads curPlatformType and the input text at click time, so it shares to the
        // platform chosen later in ShowShareContentPanel.
        shareInputBtn.onClick.AddListener(() => ShareVideo(curPlatformType, inputField.text));
    }

    private PlatformType curPlatformType = PlatformType.Facebook;



    /// <summary>
    /// Tutorial lines shown one per tap; an empty entry ends a group of tips. Entry 2 ends the
    /// first group and arms the jump tip, and entry 7 ends the second group.
    /// </summary>
    private string[] tips = { "Welcome to the Yelling GO world.",
                              "Speak to make Yasu walk.",
                              "",
                              "Shout out to jump",
                              "Tap Rec to record your funny performance",
                              "If you feel difficult in play",
                              "Try to adjust mic sensitivity in bottom left.",
                              "" };
    private int tipIndex;
    private bool tipEnable;
    private bool jumpTipEnable = false;

    /// <summary>
    /// Walks tips from tipIndex. Trace from 0: tips 0 and 1 show on taps. Empty entry 2 then
    /// unpauses, sets jumpTipEnable, moves to 3 and stores isFirstPlay so the tutorial does not
    /// start again. Update later resumes at 3, and after tips 4 to 6, empty entry 7 unpauses and
    /// resets tipIndex to 0 with both flags off.
    /// </summary>
    public void ShowNewPlayerTip()
    {
        if (tips[tipIndex].Length == 0)
        {
            //关闭
            Hint.instance.hideHint();
            Time.timeScale = 1;
            tipEnable = false;
            if (tipIndex == 2)
            {
                jumpTipEnable = true;
                tipIndex++;
                PlayerPrefs.SetInt("isFirstPlay", 1);
            }
            else
            {
                tipIndex = 0;
                jumpTipEnable = false;
                tipEnable = false;
            }
        }
        else
        {
            //显示提示

            Hint.instance.hintMsg(tips[tipIndex], false);
            tipIndex++;
        }
    }



	/// <summary>
	/// Update still runs while Time.timeScale is 0, so taps can page through tips during the
	/// tutorial pause.
	/// </summary>
	void Update () 
    {
        if (tipEnable && Input.GetMouseButtonDown(0))
        {
             ShowNewPlayerTip();
        }
        if(jumpTipEnable)
        {
            // Once the hero passes local x 1.8, the second tip group starts. Tip 3 is not empty,
            // so the call only shows it, and the game is paused again afterwards.
            if(HeroCtrl.instance.transform.localPosition.x>=1.8)
            {   
                jumpTipEnable = false;
                tipEnable = true;
                ShowNewPlayerTip();
                Time.timeScale = 0;
            }
        }
	}

    /// <summary>
    /// First play (isFirstPlay still 0) pauses for the tutorial and starts the microphone with
    /// screen recording flagged off. Later plays start the screen recorder when it is available and
    /// the microphone otherwise, and any exception is logged rather than thrown out of Start.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.GetInt("isFirstPlay", 0) == 0)
        {
            //首次
            tipIndex = 0;
            tipEnable = true;
            Time.timeScale = 0;
            ScreenRec.IsRecode = false; 
            ShowNewPlayerTip();
            MicroPhoneInput.getInstance().StartRecord();

            
        }
        else
        {
            Hint.instance.adjustHint();
            try
            {
                if (ScreenRec.instance.IsAvailable())
                {
                    ScreenRec.instance.StartRecoder();
                }
                else
                {
                    MicroPhoneInput.getInstance().StartRecord();
                }
                Hint.instance.hintMsg("Screen Rec is on", true);
            }
            catch (Exception e)
            {
                Debug.Log("麦克风异常:" + e.Message);
            }
        }
    }

    /// <summary>
    /// Receives ShareSDK results for shares started here and reports success, failure or cancel as
    /// a toast through the Java helper; on failure the result's stack and msg entries are logged.
    /// </summary>
    private void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("share successfully - share result :");
            print(MiniJSON.jsonEncode(result));
            tjTool.Call("Toast", "share success");
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            tjTool.Call("Toast", "share fail");
        }
        else if (state == ResponseState.Cancel)
        {
            tjTool.Call("Toast", "share cancel");
            print("cancel !");
        }

    }

    /// <summary>
    /// Each subscription here has a matching removal in OnDisable, so the handlers stop once the
    /// panel is disabled.
    /// </summary>
    void OnEnable()
    {
        reviveConfirmBtn.OnClickUIItem += BtnsClick;
        reviveCloseBtn.OnClickUIItem += BtnsClick;
        reviveWatchAdBtn.OnClickUIItem += BtnsClick;
        overRestartBtn.OnClickUIItem += BtnsClick;
        overShareBtn.OnClickUIItem += BtnsClick;
        overBackAdBtn.OnClickUIItem += BtnsClick;
        nextLevelBtn.OnClickUIItem += BtnsClick;

        Singleton<GameEvent>.Instance.HeroDie += HeroDie;
        Singleton<GameEvent>.Instance.Revive += Revive;
        Singleton<GameEvent>.Instance.FinishRun += FinishRun;
        Singleton<GameEvent>.Instance.OverRun += FinishRun;
    }

    void OnDisable()
    {
        reviveConfirmBtn.OnClickUIItem -= BtnsClick;
        reviveCloseBtn.OnClickUIItem -= BtnsClick;
        reviveWatchAdBtn.OnClickUIItem -= BtnsClick;
        overRestartBtn.OnClickUIItem -= BtnsClick;
        overShareBtn.OnClickUIItem -= BtnsClick;
        overBackAdBtn.OnClickUIItem -= BtnsClick;
        nextLevelBtn.OnClickUIItem -= BtnsClick;

        Singleton<GameEvent>.Instance.HeroDie -= HeroDie;
        Singleton<GameEvent>.Instance.Revive -= Revive;
        Singleton<GameEvent>.Instance.FinishRun -= FinishRun;
        Singleton<GameEvent>.Instance.OverRun -= FinishRun;
    }

    void HeroDie()
    {
        Debug.Log("revive");
        StartCoroutine("WaitForShowRevivePanel");
    }

    void Revive()
    {
        HeroCtrl.instance.Revive();
    }

    /// <summary>
    /// If a recording is running, stops it, processes the mic audio, and asks through PromitPanel
    /// whether to keep it. Keeping shows the panel and then saves; discarding deletes and then
    /// shows the panel.
    /// </summary>
    void FinishRun()
    {
        if (ScreenRec.IsRecode)
        {
            ScreenRec.instance.StopRecoder();
            MicroPhoneInput.getInstance().HandleAudioData();
            PromitPanel.instance.Promit(()=>{ ShowFinishPanel(); ScreenRec.instance.Save();},()=>{ ScreenRec.instance.DeleteCurrent();ShowFinishPanel();});
        }
        else
        {
            ShowFinishPanel();
        }
        
    }

    /// <summary>
    /// Ends the run by calling overRun on the GameEvent singleton rather than showing a panel
    /// directly.
    /// </summary>
    void OverRun()
    {
        Singleton<GameEvent>.Instance.overRun();
    }

    IEnumerator WaitForShowOverPanel()
    {
        yield return new WaitForSeconds(0.3f);
        if (ScreenRec.IsRecode)
        {
            ScreenRec.instance.StopRecoder();
            PromitPanel.instance.Promit(() => { ShowOverPanel(); ScreenRec.instance.Save(); }, () => { ScreenRec.instance.DeleteCurrent(); ShowOverPanel(); });
        }
        else
        {
            ShowOverPanel();
        }
    }

    void ArriveEnd()
    {

    }

    IEnumerator WaitForShowRevivePanel()
    {
        // WaitForSeconds uses scaled time, so the 0.8 s delay only passes while Time.timeScale is
        // above 0.
        yield return new WaitForSeconds(0.8f);
        // Example with GlobalData.reviveTimes 1: the first death offers a free revive and the
        // second offers an ad. Once both counts are 0, the run ends without a panel.
        if (reviveTimes <= 0 && watchAdsTimes <= 0)
        {
            OverRun();
        }
        else
        {
            ShowRevivePanel();
        }
    }

    /// <summary>
    /// Pauses and shows at most one revive path: the confirm button while free revives remain,
    /// otherwise the ad button if an ad revive remains. The hint shows whenever free revives are
    /// gone.
    /// </summary>
    void ShowRevivePanel()
    {
        CanvasShadow.SetActive(true);
        Time.timeScale = 0;
        revivePanel.gameObject.SetActive(true);
        reviveConfirmBtn.gameObject.SetActive(reviveTimes > 0);
        reviveWatchAdBtn.gameObject.SetActive(reviveTimes <= 0 && watchAdsTimes > 0);
        reviveHint.gameObject.SetActive(reviveTimes <= 0);
        
    }

    void CloseRevivePanel()
    {
        CanvasShadow.SetActive(false);
        revivePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the failed-run view of the shared over panel and pauses. Level mode shows progress as
    /// a percentage; endless mode shows distance with two decimals.
    /// </summary>
    void ShowOverPanel()
    {
        Time.timeScale = 0;
        OverCount = OverCount + 1;
        if(OverCount%3==0)
        {
            TJSDK.ShowInterstitial(null);
        }
        
        CanvasShadow.SetActive(true);
        overPanel.gameObject.SetActive(true);
        overobj.gameObject.SetActive(true);
        finishobj.gameObject.SetActive(false);
        if (GlobalData.gameMode == GameModel.LEVEL)
        {
            overProgerssText.text = TimeCtrl.instance.progress.ToString() + "%";
        } 
        else if(GlobalData.gameMode == GameModel.ENDLESS) 
        {
            overProgerssText.text = TimeCtrl.instance.distance.ToString("0.00");
        }
        
    }
    /// <summary>
    /// Shows the finished view of the over panel. Next level appears only in level mode, at 100%
    /// progress, below level 10; otherwise restart shows. Example: level 4 at 100% shows next
    /// level, while level 10 or any endless run shows restart.
    /// </summary>
    void ShowFinishPanel()
    {
        OverCount=OverCount + 1;
        if (OverCount % 3 == 0)
        {
            TJSDK.ShowInterstitial(null);
        }
        
        CanvasShadow.SetActive(true);
        overPanel.gameObject.SetActive(true);
        overobj.gameObject.SetActive(false);
        finishobj.gameObject.SetActive(true);
        overRestartBtn.gameObject.SetActive(GlobalData.curLevel == 10);
        nextLevelBtn.gameObject.SetActive(GlobalData.curLevel != 10);
        if (TimeCtrl.instance.progress != 100 || GlobalData.gameMode == GameModel.ENDLESS)
        {
            nextLevelBtn.gameObject.SetActive(false);
            overRestartBtn.gameObject.SetActive(true);
        }
        if (GlobalData.gameMode == GameModel.LEVEL)
        {
            finishTimeText.text = TimeCtrl.instance.progress.ToString() + "%";
            finishTimeShadowText.text = TimeCtrl.instance.progress.ToString() + "%";
        }
        else if (GlobalData.gameMode == GameModel.ENDLESS)
        {
            finishTimeText.text = TimeCtrl.instance.distance.ToString("0.00") + "s";
            finishTimeShadowText.text = TimeCtrl.instance.distance.ToString("0.00") + "s";
        }

        Debug.Log(" 当前闯到关卡: " + GlobalData.curLevel);

        // Only a finished level run uploads its time.
        if (TimeCtrl.instance.progress == 100 && GlobalData.gameMode == GameModel.LEVEL)
        {
            MonoSingleton<GameCenterMgr>.Instance.UploadLevelRanks(GlobalData.curLevel, TimeCtrl.instance.time);
        }
        // Here the prompt gets no keep callback, only a discard action that deletes the current
        // recording.
        if (ScreenRec.IsRecode)
        {
            ScreenRec.instance.StopRecoder();
            
            PromitPanel.instance.Promit(null, () => { ScreenRec.instance.DeleteCurrent();});
        }
        
    }

    /// <summary>
    /// Undoes the pause set by ShowOverPanel and hides the panel and its shadow.
    /// </summary>
    void CloseOverPanel()
    {
        Time.timeScale = 1f;
        overPanel.gameObject.SetActive(false);
        CanvasShadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles every tk2d button bound in OnEnable, telling them apart by reference.
    /// </summary>
    void BtnsClick(tk2dUIItem btn)
    {
        if (btn == reviveConfirmBtn)
        {
            // Spends one free revive and unpauses before calling the GameEvent revive.
            reviveTimes--;
            Time.timeScale = 1;
            Singleton<GameEvent>.Instance.revive();
            CloseRevivePanel();
            
        }
        else if (btn == reviveCloseBtn)
        {
            // Closing while free revives remain still spends one and reopens the panel with
            // updated buttons. For example, with 1 left it drops to 0, and the ad button shows if
            // an ad revive remains. With none left, closing unpauses and ends the run.
            if (reviveTimes > 0)
            {
                reviveTimes--;
                CloseRevivePanel();
                ShowRevivePanel();
            }
            else
            {
                Time.timeScale = 1;
                CloseRevivePanel();
                OverRun();
            }
            
        }
        else if (btn == reviveWatchAdBtn)
        {
            // The panel closes before the ad starts, and the result key picks the callback. A
            // finished ad spends the ad revive and revives; closing early spends it and ends the
            // run; no ad ends the run without spending it.
            CloseRevivePanel();
            CallBackInfo info = new CallBackInfo();
            info.Add(TJVungle.ADResult.ShowSuccess.ToString(), () =>
            {
                Debug.Log("finish ad");
                watchAdsTimes--;
                WatchADOver();
            });
            info.Add(TJVungle.ADResult.Close.ToString(), () =>
            {
                watchAdsTimes--;
                Time.timeScale = 1;
                Hint.instance.hintMsg("video not be finished", true);
                OverRun();
            });
            info.Add(TJVungle.ADResult.NoAd.ToString(), () =>
            {
                Time.timeScale = 1;
                Hint.instance.hintMsg("no video ad", true);
                OverRun();
            });
            TJSDK.ShowIncentivized(info);
            
        }
        else if (btn == overRestartBtn)
        {
            MonoSingleton<CameraMove_zh>.Instance.BackToReStart();
            CloseOverPanel();
        }
        else if (btn == overShareBtn)
        {
            // Shares the last entry from ListLocalVideos by passing the message and that video's
            // path to the Android activity's showShare method.
            if(ScreenRec.haveViedo)
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call("showShare", "NSFW! Check this crazy game! It's controlled by my charming voice!", ShareRECImpl.GetLocalVideoPath(ShareRECImpl.ListLocalVideos()[ShareRECImpl.ListLocalVideos().Length - 1]));
            }
            else
            {
                Hint.instance.hintMsg("No Rec Viedo", true);
            }
        }
        else if (btn == overBackAdBtn)
        {
            MonoSingleton<CameraMove_zh>.Instance.BackToUI();
            CloseOverPanel();
        }
        else if(btn == nextLevelBtn)
        {
            NextLevel();
        }
    }

    /// <summary>
    /// Hides the share panel and re-enables the over panel buttons.
    /// </summary>
    public void SharePanelClose()
    {
        ShareVideoPanel.SetActive(false);
        overRestartBtn.enabled = true;
        overShareBtn.enabled = true;
        overBackAdBtn.enabled = true;
    }

    public void ShareVideoFaceBook()
    {
        ShowShareContentPanel(PlatformType.Facebook);
    }

    public void ShareVideoInstagram()
    {
        ShareVideo(PlatformType.Instagram);
    }

    public void ShareVideoYoutube()
    {
        ShowShareContentPanel(PlatformType.YouTube);
    }

    /// <summary>
    /// Stores the platform for the input button. Facebook goes through ScreenRec.ShareRecoder,
    /// YouTube first opens the text input panel, and any other platform shares at once with no
    /// text.
    /// </summary>
    public void ShowShareContentPanel(PlatformType platformType)
    {
        curPlatformType = platformType;
        if(curPlatformType == PlatformType.Facebook)
        {
            ScreenRec.instance.ShareRecoder();
        }
        else if(curPlatformType == PlatformType.YouTube)
        {
            ShareInputPanel.SetActive(true);
        }
        else
        {
            ShareVideo(curPlatformType);
        }


    }

    /// <summary>
    /// Builds a ShareSDK video share of the last local recording, using the optional content as
    /// both text and title, and sends it; the outcome arrives in OnShareResultHandler. It also
    /// closes both share panels and re-enables the over panel buttons.
    /// </summary>
    void ShareVideo(PlatformType platformType,string content = null)
    {
        ShareVideoPanel.SetActive(false);
        ShareInputPanel.SetActive(false);
        ShareContent shareContent = new ShareContent();
        shareContent.SetText(content);
        shareContent.SetTitle(content);
        shareContent.SetShareType(6);
        shareContent.SetVideoPath(ShareRECImpl.GetLocalVideoPath(ShareRECImpl.ListLocalVideos()[ShareRECImpl.ListLocalVideos().Length - 1]));
        ShareSDK.Instance.ShareContent(platformType, shareContent);
        overRestartBtn.enabled = true;
        overShareBtn.enabled = true;
        overBackAdBtn.enabled = true;
    }

    void HideNoAdText()
    {
        Util.AlphaTo(noAdText.gameObject, 1, 0, 1.0f, null);
    }

    /// <summary>
    /// Callback for a completed ad: unpauses, calls the GameEvent revive and closes the panel, like
    /// the confirm button but without spending a free revive.
    /// </summary>
    void WatchADOver()
    {
        Time.timeScale = 1;
        Singleton<GameEvent>.Instance.revive();
        CloseRevivePanel();
    }

    /// <summary>
    /// Moves GlobalData to the next level in level mode and reloads GameScene; the button sound
    /// comes from GameSoundMgr, which persists across the load.
    /// </summary>
    void NextLevel()
    {
        GlobalData.gameMode = GameModel.LEVEL;
        ++GlobalData.curLevel;
        GameSoundMgr.Instance.PlayBtnSound();
        Application.LoadLevel("GameScene");
    }
}
