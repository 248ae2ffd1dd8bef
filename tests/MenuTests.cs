/*
 * Drives the start menu and the shop: each test launches the game, sends host commands such as
 * wait, press and click, then checks the loaded scene, the saved PlayerPrefs, GlobalData and what
 * the game printed. AndroidJavaObject.payAnswer, set before launching, decides whether a purchase
 * is paid.
 */
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// The index counts levels from 0, so with UnLockNum 2, Locked(1) is level 2 (open) and
    /// Locked(2) is level 3 (locked).
    /// </summary>
    static bool Locked(int index) { return Get<tk2dSprite>("levelLockSprites" + index).GetComponent<Renderer>().enabled; }

    // Menu
    [Fact]
    public void StartHintFadesThenUnlockedLevelsOpen()
    {
        PlayerPrefs.SetInt("UnLockNum", 2);
        Launch();
        // At 0.3 seconds the start hint is mid-fade, so its alpha is strictly between clear and
        // fully shown, and NewUI is not up yet.
        Run("wait 0.3");
        float alpha = Get<tk2dSprite>("hintSprite").color.a;
        Assert.InRange(alpha, 0.1f, 0.9f);
        Assert.Null(Find("NewUI"));
        Run("wait 4", "press NewUI EnterSelectLevel", "wait 1");
        Assert.Null(Find("hintBG"));
        Assert.False(Locked(1));
        Assert.True(Locked(2));
        // levelBtns2 is level 3, past UnLockNum 2, so the click leaves UIScene loaded; levelBtns1
        // is level 2 and loads GameScene.
        Run("click levelBtns2", "wait 2");
        Assert.Equal("UIScene", Engine.scene);
        Run("click levelBtns1", "wait 1.5");
        Assert.Equal("GameScene", Engine.scene);
        Assert.Equal(2, GlobalData.curLevel);
        Assert.Equal(GameModel.LEVEL, GlobalData.gameMode);
    }

    [Fact]
    public void BackShareAndQuit()
    {
        Launch();
        Run("wait 4", "press NewUI EnterSelectLevel", "wait 1", "click backBtn", "wait 1");
        Assert.Null(Find("LevelMenu"));
        Assert.NotNull(Find("NewUI"));
        Run("click shareBtn");
        string share = Out.Split('\n').Single(l => l.StartsWith("java: com.unity3d.player.UnityPlayer.currentActivity.showShare("));
        // Passes when any entry of UISceneMgr.shareStr appears in the single printed share call.
        Assert.Contains(UISceneMgr.shareStr, text => share.Contains(text));
        Run("click quitBtn");
        Assert.True(Engine.quit);
    }

    // Shop
    [Fact]
    public void BuyingAsksForPaymentAndUnpaidFails()
    {
        Launch();
        Run("wait 4", "click shopBtn", "click shopItems2");
        Assert.Contains("java: com.tj.sdk.TJPay.Pay(3, 10次复活)", Out);
        Assert.Equal("BuyPay", Get<tk2dSprite>("buyResultSprite").spriteName);
        // While the answer is pending the confirm button is disabled; 0.1 seconds later the unpaid
        // answer shows BuyFail and enables it, with revives still 1.
        Assert.False(Get<tk2dUIItem>("buyResultConfirmBtn").enabled);
        Run("wait 0.1");
        Assert.Equal("BuyFail", Get<tk2dSprite>("buyResultSprite").spriteName);
        Assert.True(Get<tk2dUIItem>("buyResultConfirmBtn").enabled);
        Assert.Equal(1, GlobalData.reviveTimes);
        Assert.Equal(0, PlayerPrefs.GetInt("hasBuy2", 0));
    }

    [Fact]
    public void PaidItemsAreSavedAndThenRefused()
    {
        AndroidJavaObject.payAnswer = "0";
        Launch();
        Run("wait 4", "click shopBtn", "click shopItems0", "wait 0.1", "click buyResultConfirmBtn", "click shopItems3", "wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("UnLockNum", 1));
        Assert.Equal(999, PlayerPrefs.GetInt("ReviveTimes", 1));
        Assert.Equal("HasBuy", Get<tk2dSprite>("Unit").spriteName);
        Assert.True(UISceneMgr.instance.levelBtns[1].enabled);
        Run("click shopItems0", "click shopItems2");
        // Three pieces mean two Pay calls, so the second clicks on items 0 and 2 print refusals
        // instead of paying again.
        Assert.Equal(2, Out.Split("TJPay.Pay").Length - 1);
        Assert.Contains("level 2 has unlocked!", Out);
        Assert.Contains("reviveTimes has been reach 10!", Out);
    }

    [Fact]
    public void SavedUnlockAndRevivesNeverGoDown()
    {
        // The second, lower values must not lower what the first calls saved.
        UISceneMgr.SetUnlock(3);
        UISceneMgr.SetUnlock(2);
        UISceneMgr.SetReviveTimes(999);
        UISceneMgr.SetReviveTimes(10);
        Assert.Equal(3, PlayerPrefs.GetInt("UnLockNum", 1));
        Assert.Equal(999, GlobalData.reviveTimes);
    }
}
