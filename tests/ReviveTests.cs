/*
 * Tests of death and revive: DieOnBox kills the hero, which plays dieClip, sets Time.timeScale to
 * 0 and opens the revive panel. They cover the free revive, the ad revive offered after closing,
 * closed or missing ads ending the run, revives bought through PlayerPrefs, and how ReviveMgr
 * picks the revive point.
 */
using UnityEngine;
using Xunit;

public class ReviveTests : GameTest
{
    // Death and revive
    [Fact]
    public void DieBoxKillsAndTheFreeReviveReturnsToTheLastPointPassed()
    {
        Level(1);
        DieOnBox();
        Assert.Equal(HeroBase.HeroState.die, Hero.curState);
        Assert.Contains("sound: dieClip", Out);
        Assert.Equal(0, Time.timeScale);
        // Confirming hides the panel, restores timeScale to 1 and puts the hero back standing at
        // (4,0,0).
        Run("click reviveConfirmBtn", "wait 0.1");
        Assert.Null(Find("revivePanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new Vector3(4, 0, 0), Hero.transform.position);
        Assert.Equal(HeroBase.HeroState.stand, Hero.curState);
    }

    [Fact]
    public void AMonsterKills()
    {
        Level(1);
        // Placing the hero on Monster_1 and waiting one second is enough to kill it.
        Hero.transform.position = Find("Monster_1").transform.position;
        Run("wait 1");
        Assert.Equal(HeroBase.HeroState.die, Hero.curState);
        Assert.NotNull(Find("reviveConfirmBtn"));
    }

    [Fact]
    public void ClosingOffersAnAdWhoseRevivesEndWithTheRun()
    {
        Level(1);
        DieOnBox();
        // Closing replaces the confirm button with the ad hint. Watching the ad revives the hero
        // at the same point.
        Run("click reviveCloseBtn");
        Assert.Null(Find("reviveConfirmBtn"));
        Assert.NotNull(Find("reviveHint"));
        Run("click reviveWatchAdBtn", "wait 0.1");
        Assert.Contains("vungle: play ad", Out);
        Assert.Equal(new Vector3(4, 0, 0), Hero.transform.position);
        // A second death goes straight to PromitPanel, so the ad revive is not offered again in
        // this run.
        DieOnBox();
        Assert.Null(Find("revivePanel"));
        Assert.NotNull(Find("PromitPanel"));
    }

    [Fact]
    public void AClosedOrMissingAdEndsTheRun()
    {
        Level(1);
        DieOnBox();
        // With the ad closed early the hint reports an unfinished video. After a restart, no
        // available ad gives its own hint and ends the run.
        Run("ad closed", "click reviveCloseBtn", "click reviveWatchAdBtn");
        Assert.Equal("video not be finished", Get<UnityEngine.UI.Text>("hintText").text);
        Run("press PromitPanel No", "click overRestartBtn", "wait 1.5");
        DieOnBox();
        Run("ad none", "click reviveCloseBtn", "click reviveWatchAdBtn");
        Assert.Equal("no video ad", Get<UnityEngine.UI.Text>("hintText").text);
        Assert.NotNull(Find("PromitPanel"));
    }

    [Fact]
    public void BoughtRevivesCarryIntoTheRun()
    {
        // Setting ReviveTimes to 10 before loading leaves a confirm button after the first free
        // revive has been used.
        PlayerPrefs.SetInt("ReviveTimes", 10);
        Level(1);
        DieOnBox();
        Run("click reviveConfirmBtn", "wait 0.1");
        DieOnBox();
        Assert.NotNull(Find("reviveConfirmBtn"));
    }

    [Fact]
    public void RevivePointIsTheFarthestPassedOrTheStart()
    {
        Level(1);
        // With points at x 10 and 34, x 11 gives 10 and x 50 gives 34. At x 4 no point has been
        // passed, so the result is Vector3.zero.
        Assert.Equal(new Vector3(10, 0, 0), ReviveMgr.instance.GetRevivePoints(new Vector3(11, 0, 0)));
        Assert.Equal(new Vector3(34, 0, 0), ReviveMgr.instance.GetRevivePoints(new Vector3(50, 0, 0)));
        Assert.Equal(Vector3.zero, ReviveMgr.instance.GetRevivePoints(new Vector3(4, 0, 0)));
    }
}
