/*
 * Runs the main menu scene. On load it copies the unlocked-level and revive counts from
 * PlayerPrefs into GlobalData, plays a hint fade once per run and sets each level button's lock
 * sprite and enabled state. Button handlers are attached in OnEnable and removed in OnDisable.
 * Picking a level or endless mode fades the Mask in and loads GameScene when that fade finishes.
 * The static instance lets SetUnlock refresh the buttons from elsewhere. SetUnlock and
 * SetReviveTimes only ever raise their stored counts.
 */
using UnityEngine;
using System.Collections;

public class UISceneMgr : MonoBehaviour
{
    public tk2dUIItem[] levelBtns;
    public tk2dUIItem endlessBtn;
    public tk2dUIItem quitBtn;
    public tk2dUIItem shareBtn;
    public tk2dUIItem rankBtn;
    public tk2dUIItem shopBtn;
    public tk2dUIItem backBtn;

    public bool isSelectLevel = false;

    public GameObject Mask;

    private string info = string.Empty;

    /// <summary>
    /// Static, so it survives scene reloads within one run: the hint shows on the first menu load
    /// only, and later loads open NewUI directly.
    /// </summary>
    private static bool isShow = false;

    public GameObject hintBG;
    public GameObject hintBG_4399;
    public GameObject hintSprite;
    public GameObject hintTextSprite;
    public Texture2D ico;
    private string sharePath;

    /// <summary>
    /// ShareBtnClick picks one of these at random as the share text.
    /// </summary>
    public static string[] shareStr =
    {
        "O(∩_∩)O~~不要停下来！八分音符酱！好玩，新奇，玩了根本停不下来，点击链接，快来与我一起玩耍吧！",
        "谁说小游戏没有大制作，超级上瘾的游戏等你来",
        "要不是隔壁老王来敲门，这个游戏我估计就可以通关了",
        "娇喘一下午，换尽所有姿势。。。累死宝宝了，这个游戏。。。",
    };

    public static string language = string.Empty;

    public tk2dSprite nameSprite;
    public tk2dSprite[] levelSprites;
    public tk2dSprite[] levelLockSprites;

    public tk2dSprite endlessSprite;
    public tk2dSprite endlessLockSprite;

    public tk2dSprite headSetSprite;

    [HideInInspector]
    public static UISceneMgr instance;

    public GameObject NewUI;
    public GameObject LevelMenu;

    void Awake()
    {
        instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.runInBackground = true;
        // Mask is shown here and faded out in Start; the level and endless clicks fade it back in
        // before switching scenes.
        Mask.gameObject.SetActive(true);
        // The defaults of 1 mean a fresh install starts with the first level unlocked and one
        // revive.
        GlobalData.unLockNum = PlayerPrefs.GetInt("UnLockNum", 1);
        GlobalData.reviveTimes = PlayerPrefs.GetInt("ReviveTimes", 1);
        ShowHint();
        Localization();
		// The rank button is hidden at startup, and its handler only logs.
		rankBtn.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        quitBtn.OnClick += QuitBtnClick;
        shareBtn.OnClick += ShareBtnClick;
        rankBtn.OnClick += RankBtnClick;
        shopBtn.OnClick += ShopBtnClick;
        backBtn.OnClick += BackHome;
        for (int i = 0; i < levelBtns.Length; i++)
        {
            levelBtns[i].OnClickUIItem += LevelBtnClick;
        }
        endlessBtn.OnClick += EndlessBtnClick;
    }

    void OnDisable()
    {
        quitBtn.OnClick -= QuitBtnClick;
        shareBtn.OnClick -= ShareBtnClick;
        rankBtn.OnClick -= RankBtnClick;
        shopBtn.OnClick -= ShopBtnClick;
        backBtn.OnClick -= BackHome;
        for (int i = 0; i < levelBtns.Length; i++)
        {
            levelBtns[i].OnClickUIItem -= LevelBtnClick;
        }
        endlessBtn.OnClick -= EndlessBtnClick;
    }

	// Use this for initialization
	void Start () 
    {
        Util.AlphaTo(Mask.gameObject, 1.0f, 0.0f, 1.0f, null);

        // Button i (0-based) is playable when unLockNum > i. With unLockNum 3, buttons 0 to 2 are
        // enabled with their lock sprites hidden, and button 3 onward shows a lock.
        // levelLockSprites needs at least as many entries as levelBtns.
        for (int i = 0; i < levelBtns.Length;i++)
        {
            levelLockSprites[i].GetComponent<Renderer>().enabled = GlobalData.unLockNum <= i;
            levelBtns[i].enabled = GlobalData.unLockNum > i;
        }

        Debug.Log("已解锁关卡数" + GlobalData.unLockNum);
	}

    void WriteIcon()
    {
    }

    void Localization()
    {
    }

    void ShowHint()
    {
        // Chain of fades: the hint sprites fade in, HideHint waits 2 seconds in WaitForHide, they
        // fade out, HideBG fades the background, and CloseHint shows NewUI and hides hintBG.
        if (!isShow)
        {
            isShow = true;
            hintBG.SetActive(true);

            Util.AlphaTo(hintSprite, 0f, 1f, 0.5f, HideHint);
            Util.AlphaTo(hintTextSprite, 0f, 1f, 0.5f, null);
        }
        else
        {
            NewUI.SetActive(true);
        }
    }

    void HideHint()
    {
        StartCoroutine("WaitForHide");
    }

    IEnumerator WaitForHide()
    {
        yield return new WaitForSeconds(2f);
        Util.AlphaTo(hintSprite, 1f, 0f, 0.5f, HideBG);
        Util.AlphaTo(hintTextSprite, 1f, 0f, 0.5f, null);
    }

    
    void HideBG()
    {
        Util.AlphaTo(hintBG, 1f, 0f, 0.5f, CloseHint);
    }

    void CloseHint()
    {
        NewUI.SetActive(true);
        hintBG.SetActive(false);
    }

    /// <summary>
    /// Reloads the stored value, then saves num only if it is larger. For example, with 3 stored,
    /// SetReviveTimes(2) keeps 3 and SetReviveTimes(5) saves 5.
    /// </summary>
    public static void SetReviveTimes(int num)
    {
        GlobalData.reviveTimes = PlayerPrefs.GetInt("ReviveTimes", 1);
        if (num > GlobalData.reviveTimes)
        {
            PlayerPrefs.SetInt("ReviveTimes", num);
            GlobalData.reviveTimes = PlayerPrefs.GetInt("ReviveTimes", 1);
        }
    }

    /// <summary>
    /// Uses the same raise-only rule as SetReviveTimes, then reapplies the lock state to the live
    /// menu's buttons the way Start does.
    /// </summary>
    public static void SetUnlock(int num)
    {
        GlobalData.unLockNum = PlayerPrefs.GetInt("UnLockNum", 1);
        if (num > GlobalData.unLockNum)
        {
            PlayerPrefs.SetInt("UnLockNum", num);
            GlobalData.unLockNum = PlayerPrefs.GetInt("UnLockNum", 1);
        }
        if (instance != null)
        {
            
            for (int i = 0; i < instance.levelBtns.Length; i++)
            {
                instance.levelLockSprites[i].GetComponent<Renderer>().enabled = GlobalData.unLockNum <= i;
                instance.levelBtns[i].enabled = GlobalData.unLockNum > i;
            }
        }
    }

    void LevelBtnClick(tk2dUIItem btn)
    {
        // Once a level is chosen, further clicks are ignored while the mask fade runs before the
        // scene switch.
        if (isSelectLevel)
        {
            return;
        }
        for (int i = 0; i < levelBtns.Length; i++)
        {
            if (btn == levelBtns[i])
            {

                isSelectLevel = true;
                GlobalData.gameMode = GameModel.LEVEL;
                // Button index i maps to level i + 1, so the first button starts level 1.
                GlobalData.curLevel = i + 1;
                Util.AlphaTo(Mask.gameObject, 0f, 1f, 1f, SwitchScene);
                GameSoundMgr.Instance.PlayBtnSound();
                btn.enabled = false;
                break;
            }
        }
        Debug.Log("当前选择关卡" + GlobalData.curLevel);
    }

    /// <summary>
    /// This handler has no isSelectLevel guard; disabling endlessBtn is what stops repeat clicks.
    /// </summary>
    void EndlessBtnClick()
    {
        GlobalData.gameMode = GameModel.ENDLESS;
        Util.AlphaTo(Mask.gameObject, 0f, 1f, 1f, SwitchScene);
        GameSoundMgr.Instance.PlayBtnSound();
        endlessBtn.enabled = false;
    }

    void SwitchScene()
    {
        // Loading GameScene replaces the menu, which disables this component so OnDisable removes
        // the button handlers.
        Application.LoadLevel("GameScene");
    }

    void QuitBtnClick()
    {
        Debug.Log("Quit Game");
        Application.Quit();
    }

    void ShareBtnClick()
    {
        Debug.Log("Share Game");
        // Gets the current Android activity through UnityPlayer and calls its showShare with a
        // random share string and sharePath.
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("showShare", shareStr[Random.Range(0, shareStr.Length)], sharePath);
    }

    void RankBtnClick()
    {
        Debug.Log("Rank Game");
        
    }
    
    void ShopBtnClick()
    {
        Debug.Log("ShopBtnClick");
        ShopMgr.instance.ShowPanel();

    }


    void BackHome()
    {
        // Hides the level menu and hands the back action to the NewPanel on NewUI.
        LevelMenu.SetActive(false);
        NewUI.GetComponent<NewPanel>().Back();
    }
}
