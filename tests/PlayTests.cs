/*
 * Plays levels through GameTest's host commands and checks the results: the hero walking and
 * jumping by voice, the camera and background following, endless chunks, the finish and game-over
 * panels, the first-play tutorial, pausing, the front camera preview, level objects, moving floors
 * and monsters, revive and music. MoveHero places the hero directly, and Find only sees active
 * objects, so a test that finds null proves the object is gone or hidden. Some tests build their
 * own FloorMove or Monster_0 objects to check one movement direction apart from the level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// Throws if the named object is not active, since Find then gives null.
    /// </summary>
    static float X(string name) { return Find(name).transform.position.x; }

    // Level play by voice
    [Fact]
    public void VoiceWalksTheHeroAndTheCameraFollows()
    {
        Level(1);
        Assert.NotNull(Find("Level_1(Clone)"));
        // SwitchRec turns recording on; a quiet voice of 0.1 for 2 seconds takes the hero to
        // between 1.5 and 3.
        Run("press GameCanvas SwitchRec", "voice 0.1", "wait 2");
        Assert.InRange(Hero.transform.position.x, 1.5f, 3f);
        // The camera trails the hero by at most 0.1 and never gets ahead of it.
        Assert.InRange(X("MainCamera"), Hero.transform.position.x - 0.1f, Hero.transform.position.x);
        Run("voice 0.6", "wait 0.3");
        // Louder than the walking band keeps the top speed of the band, 0.9 + 2.5.
        Assert.InRange(Hero.moveDirection.x, 3.3f, 3.4f);
        Assert.Equal(HeroBase.HeroState.jump, Hero.curState);
        Assert.Contains("sound: jumpClip", Out);
        // The level progress bar has moved to between 4% and 10% of the level.
        Assert.InRange(Hero.progress.value, 0.04f, 0.1f);
    }

    [Fact]
    public void SilenceStandsQuietWalksLoudJumpsAndTheBarMovesTheThresholds()
    {
        Level(1);
        // With recording on and no voice the hero stands; at 0.13 it runs and stays on the ground,
        // y exactly 0.
        Run("press GameCanvas SwitchRec", "wait 1");
        Assert.Equal(HeroBase.HeroState.stand, Hero.curState);
        Run("voice 0.13", "wait 1");
        Assert.Equal(HeroBase.HeroState.run, Hero.curState);
        Assert.True(Hero.transform.position.x > 0.5f);
        Assert.Equal(0f, Hero.transform.position.y);
        // Moving the bar to 1 makes the same voice lift the hero, and the bar's value is saved
        // under "lingmin".
        Hero.bar.Value = 1;
        Run("wait 0.3");
        Assert.True(Hero.transform.position.y > 0);
        Assert.Equal(1f, PlayerPrefs.GetFloat("lingmin", 0));
    }

    [Fact]
    public void FogAndCloudsWrapAroundTheCamera()
    {
        Level(1);
        MoveHero(6);
        Run("wait 0.1");
        BGMove bg = Find("BGMove").GetComponent<BGMove>();
        // Each fog (wu) and cloud (yun) transform has been moved to within 5.6 of the hero's x of
        // 6.
        Assert.All(bg.wu.Concat(bg.yun), t => Assert.InRange(t.position.x - 6, -5.6f, 5.6f));
    }

    // Endless
    [Fact]
    public void EndlessAddsChunksAsTheCameraNearsTheEnd()
    {
        Launch();
        Run("wait 4", "press NewUI Endless", "wait 1.5");
        Assert.Equal(GameModel.ENDLESS, GlobalData.gameMode);
        // Endless mode starts with three chunks under Map; putting the hero at 20 adds a fourth,
        // and timeText shows the distance with two decimals.
        Assert.Equal(3, Find("Map").transform.childCount);
        Assert.Equal("Dis", Get<TextMesh>("modeText").text);
        MoveHero(20);
        Run("wait 0.1");
        Assert.Equal(4, Find("Map").transform.childCount);
        Assert.Equal("20.00", Get<TextMesh>("timeText").text);
        // Ending the run and answering No shows the distance with "s", submits no score, and
        // offers restart but no next level.
        Singleton<GameEvent>.Instance.overRun();
        Run("press PromitPanel No");
        Assert.Equal("20.00s", Get<TextMesh>("finishTimeText").text);
        Assert.DoesNotContain("SubmitScore", Out);
        Assert.NotNull(Find("overRestartBtn"));
        Assert.Null(Find("nextLevelBtn"));
    }

    [Fact]
    public void EndlessChunksStartDistinctAndNeverRepeatTheLastTwo()
    {
        Launch();
        Run("wait 4", "press NewUI Endless", "wait 1.5");
        // Steps the hero from 20 to 390 in tens, 38 moves, with a short wait after each so the map
        // can add chunks.
        for (int x = 20; x < 400; x += 10)
        {
            MoveHero(x);
            Run("wait 0.05");
        }
        Transform map = Find("Map").transform;
        // Reads the seventh character of each chunk's name as its digit.
        int[] chunks = Enumerable.Range(0, map.childCount).Select(i => map.GetChild(i).name[6] - '0').ToArray();
        Assert.True(chunks.Length > 30);
        Assert.Equal(0, chunks[0]);
        Assert.Equal(3, chunks.Take(3).Distinct().Count());
        // From the third chunk on, each differs from both of the two before it.
        for (int i = 2; i < chunks.Length; i++) Assert.True(chunks[i] != chunks[i - 1] && chunks[i] != chunks[i - 2]);
    }

    // Finish
    [Fact]
    public void FinishShowsTheFinishPanelUnlocksAndUploads()
    {
        Level(1);
        // 37.2 is the end of level 1: the end sound plays, Yes gives 100%, level 2 is unlocked and
        // the score is submitted.
        MoveHero(37.2f);
        Run("voice 0.1", "wait 1");
        Assert.Contains("sound: endClip", Out);
        Run("press PromitPanel Yes");
        Assert.Equal("100%", Get<TextMesh>("finishTimeText").text);
        Assert.Null(Find("overRestartBtn"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnLockNum", 1));
        Assert.Contains("java: com.tj.sdk.TJGooglePlay.SubmitScore(Level_1, 0)", Out);
        Assert.True(ScreenRec.haveViedo);
        // The next-level button loads level 2's map and sets curLevel to 2.
        Run("click nextLevelBtn", "wait 0.1");
        Assert.Equal(2, GlobalData.curLevel);
        Assert.NotNull(Find("Level_2(Clone)"));
    }

    [Fact]
    public void EndPanelRestartsAtLevelTenAndUnfinishedAndShowsAnInterstitialEveryThird()
    {
        // Finishing level 10 gives a restart button but no next-level button.
        Level(10);
        MoveHero(37.2f);
        Run("voice 0.1", "wait 1", "press PromitPanel No");
        Assert.Null(Find("nextLevelBtn"));
        Assert.NotNull(Find("overRestartBtn"));
        // One tap on restart runs the restart once: the button has one click handler.
        Delegate clicks = (Delegate)typeof(tk2dUIItem).GetField("OnClickUIItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Get<tk2dUIItem>("overRestartBtn"));
        Assert.Single(clicks.GetInvocationList());
        Run("voice 0", "click overRestartBtn", "wait 1.5");
        // After the restart, ending the run unfinished gives 0% and no new SubmitScore, so the
        // count stays 1 from the finish.
        Singleton<GameEvent>.Instance.overRun();
        Run("press PromitPanel No");
        Assert.Equal("0%", Get<TextMesh>("finishTimeText").text);
        Assert.Equal(1, Out.Split("SubmitScore").Length - 1);
        Assert.NotNull(Find("overRestartBtn"));
        Assert.DoesNotContain("ShowInterstitial", Out);
        // The finish and this run's first end show no interstitial; this third end does.
        Singleton<GameEvent>.Instance.overRun();
        Assert.Contains("java: com.tj.sdk.TJFacebookAD.ShowInterstitial(id", Out);
        // The back button of the ad panel returns to UIScene within 2 seconds.
        Run("click overBackAdBtn", "wait 2");
        Assert.Equal("UIScene", Engine.scene);
    }

    // First-play tutorial
    [Fact]
    public void TutorialFreezesTimeUntilTapsAndWalking()
    {
        // A first play freezes time and shows the welcome hint; the microphone records while the
        // screen recorder does not.
        Level(1, firstPlay: true);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Welcome to the Yelling GO world.", Get<Text>("hintText").text);
        Assert.False(ScreenRec.IsRecode);
        Assert.True(MicroPhoneInput.getInstance().IsRecording);
        Assert.NotNull(Find("recImg"));
        // Two taps close the first hint, restore time and save isFirstPlay as 1.
        Run("tap", "wait 0.1", "tap", "wait 0.1");
        Assert.Null(Find("Hint"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("isFirstPlay", 0));
        // Walking by voice for 2 seconds brings the second hint, which freezes time again and
        // needs four taps to close.
        Run("voice 0.3", "wait 2");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Shout out to jump", Get<Text>("hintText").text);
        Run("tap", "wait 0.1", "tap", "wait 0.1", "tap", "wait 0.1", "tap", "wait 0.1");
        Assert.Null(Find("Hint"));
        Assert.Equal(1, Time.timeScale);
    }

    // Pause menu
    [Fact]
    public void PauseContinueRestartAndBack()
    {
        Level(1);
        // Pausing stops time, shows the Shadow panel and pauses the screen recorder; Continue
        // resumes both.
        Run("press PauseMono PauseGame");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("Shadow"));
        Assert.Contains("screen recoder --->pause", Out);
        Run("press PauseMono Continue");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("screen recoder --->resume", Out);
        HeroCtrl first = Hero;
        // Restart reloads GameScene, so HeroCtrl.instance is a new hero after 1.5 seconds.
        Run("press PauseMono Restart", "wait 1.5");
        Assert.NotSame(first, Hero);
        Assert.Equal("GameScene", Engine.scene);
        Run("press PauseMono Back", "wait 0.1");
        Assert.Equal("UIScene", Engine.scene);
    }

    // Front camera preview
    [Theory]
    [InlineData(2, "front")]
    [InlineData(1, "back")]
    public void FrontCameraPreviewTogglesOnTap(int cameras, string device)
    {
        // With two cameras the preview uses the front one, with one it falls back to the back one.
        WebCamTexture.cameras = cameras;
        Level(1);
        PhoneCamera phone = Find("PhoneCamera").GetComponent<PhoneCamera>();
        WebCamTexture cam = (WebCamTexture)phone.GetComponent<Image>().material.mainTexture;
        Assert.Equal(device, cam.deviceName);
        Assert.True(phone.IsOpen && cam.isPlaying);
        // A click closes the preview, stops the camera and turns the image black; a second click
        // opens it again.
        Run("click PhoneCamera");
        Assert.False(phone.IsOpen || cam.isPlaying);
        Assert.Equal(Color.black, phone.GetComponent<Image>().color);
        Run("click PhoneCamera");
        Assert.True(phone.IsOpen && cam.isPlaying);
    }

    // Level objects
    [Fact]
    public void LevelObjectsCarryFallMoveAnimateAndThrow()
    {
        Level(1);
        MoveHero(12);
        Run("wait 0.1");
        // At x 12 the hero stands on the moving floor and becomes its child, so the floor carries
        // it.
        Assert.Equal("MoveFloor", Hero.transform.parent.name);
        float onFloor = Hero.transform.position.x;
        HashSet<string> frames = new HashSet<string>();
        for (int i = 0; i < 15; i++)
        {
            Run("wait 0.1");
            frames.Add(Find("Monster_1").transform.FindChild("Sprite").GetComponent<tk2dSprite>().spriteName);
        }
        Assert.NotEqual(onFloor, Hero.transform.position.x);
        // Over 1.5 seconds the monster's sprite shows exactly the two frames monster_0 and
        // monster_1.
        Assert.Equal(new[] { "monster_0", "monster_1" }, frames.OrderBy(f => f));
        MoveHero(23);
        // Start values sit on the far side of each check, left 30 above 28.5, right 28 below 29.5,
        // weapon 33 above 31, so only positions seen in the loop can pass.
        float bigLeft = 30, bigRight = 28, weaponLeft = 33;
        for (int i = 0; i < 50; i++)
        {
            Run("wait 0.1");
            bigLeft = Math.Min(bigLeft, X("BigMonster"));
            bigRight = Math.Max(bigRight, X("BigMonster"));
            if (Find("Weapon(Clone)") != null) weaponLeft = Math.Min(weaponLeft, X("Weapon(Clone)"));
        }
        Assert.Equal(23f, X("Monster_1"), 2);
        Transform birth = Find("birthPos").transform;
        Assert.Equal(3, birth.childCount);
        // Of birthPos's three children, the first has fallen below 0.
        Assert.True(birth.GetChild(0).position.y < 0);
        Assert.True(bigLeft < 28.5f && bigRight > 29.5f);
        Assert.InRange(weaponLeft, 30f, 31f);
    }

    [Fact]
    public void MovingFloorsSwingWithinHalfTheLimitOrRunOneWay()
    {
        // Three extra floors with a limit of 2 run for 90 steps of 0.05, 4.5 seconds.
        Level(1);
        FloorMove swing = Floor(MoveDirection.leftRight), left = Floor(MoveDirection.left), diagonal = Floor(MoveDirection.leftUp_RightDown);
        float low = 0, high = 0;
        for (int i = 0; i < 90; i++)
        {
            Run("wait 0.05");
            low = Math.Min(low, swing.transform.position.x);
            high = Math.Max(high, swing.transform.position.x);
        }
        // The leftRight floor swings about half the limit, 1, each way, with 0.2 of slack.
        Assert.InRange(low, -1.2f, -0.9f);
        Assert.InRange(high, 0.9f, 1.2f);
        Assert.True(left.transform.position.x < -8);
        Assert.InRange(diagonal.transform.position.x, -1.2f, 1.2f);
        // The leftUp_RightDown floor keeps y equal to minus x along its diagonal.
        Assert.Equal(-diagonal.transform.position.x, diagonal.transform.position.y, 3);
    }

    static FloorMove Floor(MoveDirection direction)
    {
        FloorMove floor = new GameObject("floor").AddComponent<FloorMove>();
        floor.moveDirction = direction;
        floor.moveDictanceLimit = 2;
        return floor;
    }

    [Fact]
    public void MonstersMoveTheirWayAndStopAtTheLimit()
    {
        Level(1);
        MonsterMoveBase left = Monster(MoveDirection.left), rightUp = Monster(MoveDirection.rightUp), still = Monster(MoveDirection.stop), down = Monster(MoveDirection.down);
        Run("wait 3");
        // In 3 seconds each moving monster covers 3 units from (5, 1.4): left to x 2, down to y
        // -1.6, rightUp along a slope of 0.5; stop stays put.
        Assert.Equal(new Vector3(2, 1.4f, 0), left.transform.position);
        Assert.Equal(new Vector3(5, -1.6f, 0), down.transform.position);
        Vector3 moved = rightUp.transform.position - new Vector3(5, 1.4f, 0);
        Assert.Equal(3f, moved.magnitude, 3);
        Assert.Equal(moved.x * 0.5f, moved.y, 3);
        Assert.Equal(new Vector3(5, 1.4f, 0), still.transform.position);
    }

    static MonsterMoveBase Monster(MoveDirection direction)
    {
        GameObject go = new GameObject("monster");
        go.transform.position = new Vector3(5, 1.4f, 0);
        // The Sprite and Trigger children are in place before Monster_0 is added.
        new GameObject("Sprite").AddComponent<tk2dSprite>().transform.SetParent(go.transform);
        new GameObject("Trigger").AddComponent<BoxCollider>().transform.SetParent(go.transform);
        MonsterMoveBase monster = go.AddComponent<Monster_0>();
        monster.moveDirction = direction;
        return monster;
    }

    [Fact]
    public void FallingFloorAndFatMonstersGoBackOnRevive()
    {
        Level(1);
        // The drop floor at x 15 holds while the hero stands on it, then has fallen once the hero
        // moves on to 23.
        MoveHero(15);
        Run("wait 2");
        Assert.Equal(0f, X("DropFloor") - 15, 3);
        Assert.Equal(0f, Find("DropFloor").transform.position.y);
        MoveHero(23);
        Run("wait 2");
        Assert.True(Find("DropFloor").transform.position.y < 0);
        Transform birth = Find("birthPos").transform;
        Assert.True(birth.GetChild(2).localPosition.y < 0);
        // Revive puts the drop floor back at (15, 0, 0) and birthPos's third child back at local
        // (2.8, 0, 0).
        Singleton<GameEvent>.Instance.revive();
        Assert.Equal(new Vector3(15, 0, 0), Find("DropFloor").transform.position);
        Assert.Equal(new Vector3(2.8f, 0, 0), birth.GetChild(2).localPosition);
    }

    // Sound
    [Fact]
    public void MusicFadesInAndOutWithButtonSounds()
    {
        Level(1);
        AudioSource music = GameSoundMgr.Instance.bgMusic;
        Assert.True(music.isPlaying);
        // Music starts mid-fade-in and reaches full volume within a second.
        Assert.InRange(music.volume, 0.01f, 0.99f);
        Run("wait 1");
        Assert.Equal(1f, music.volume);
        // The back button plays its click sound and fades the music out, which stops within 0.6
        // seconds.
        Run("click backBtn", "wait 0.3");
        Assert.Contains("sound: btnClip", Out);
        Assert.InRange(music.volume, 0.01f, 0.99f);
        Run("wait 0.3");
        Assert.False(music.isPlaying);
    }
}
