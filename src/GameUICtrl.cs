/*
 * Handles the in-game back button, starts background music, sets a low world gravity, and saves
 * level unlocks to PlayerPrefs as UnLockNum when a run finishes.
 */
using UnityEngine;

public class GameUICtrl : MonoBehaviour
{
    public tk2dUIItem backBtn;

    private static int dieNum = 0;

    public tk2dSprite backSprite;
    public tk2dSprite timeSprite;
    void Awake()
    {
        Localization();
    }


    void Localization()
    {

    }


    void OnEnable()
    {
        backBtn.OnClick += BackBtnClick;
        Singleton<GameEvent>.Instance.HeroDie += HeroDie;
        Singleton<GameEvent>.Instance.FinishRun += FinishRun;
    }

    void OnDisable()
    {
        backBtn.OnClick -= BackBtnClick;
        Singleton<GameEvent>.Instance.HeroDie -= HeroDie;
        Singleton<GameEvent>.Instance.FinishRun -= FinishRun;
    }

    void Start()
    {
        GameSoundMgr.Instance.PlayBGSound();
        // Physics.gravity is a global setting, so this weaker pull applies to every rigidbody
        // until it is changed again.
        Physics.gravity = new Vector3(0, -2, 0);
        
    }

    void BackBtnClick()
    {
        // Disabled at once so repeated taps cannot start the return twice; the current recording
        // is then stopped and deleted rather than kept.
        backBtn.enabled = false;
        GameSoundMgr.Instance.PlayBtnSound();
        GameSoundMgr.Instance.StopBGSound();


        MonoSingleton<CameraMove_zh>.Instance.BackToUI();



        ScreenRec.instance.StopRecoder();
        ScreenRec.instance.DeleteCurrent();
    }

    void HeroDie()
    {
        dieNum++;
    }

    void FinishRun()
    {
       // Unlocks the next level only when the finished level is at or beyond the stored unlock.
       // For example, with 3 stored, finishing level 3 saves 4, and replaying level 2 changes
       // nothing.
       if(GlobalData.curLevel >= PlayerPrefs.GetInt("UnLockNum",1))
       {
            PlayerPrefs.SetInt("UnLockNum", GlobalData.curLevel + 1);
       }

    }
}
