/*
 * Xunit tests that drive the game through GameTest helpers: Level loads a level, Run feeds
 * scripted commands such as voice, wait, focus, press, click and type, and the assertions read
 * scene objects, static flags and the text log Out. They cover turning screen recording on and off
 * and pausing it, how ScreenRec turns audio buffers into a volume, the FFT bin layout, the
 * microphone volume thresholds, and sharing a kept or a discarded video.
 */
using System;
using System.IO;
using System.Linq;
using cn.sharerec;
using UnityEngine;
using UnityStub;
using Xunit;

public class RecordingTests : GameTest
{
    // Screen recording
    [Fact]
    public void LaterPlaysRecordAndTheVoiceReachesTheHeroThroughTheRecorder()
    {
        Level(1);
        // Recording is already on when level 1 loads, and the hint text says so.
        Assert.True(ScreenRec.IsRecode);
        Assert.Equal("Screen Rec is on", Get<UnityEngine.UI.Text>("hintText").text);
        // A voice level of 0.3 held for one second moves the hero past x 0.5 while the microphone
        // itself is not recording.
        Run("voice 0.3", "wait 1");
        Assert.True(Hero.transform.position.x > 0.5f);
        Assert.False(MicroPhoneInput.getInstance().IsRecording);
        // Losing and regaining focus logs a pause and then a resume of the recorder.
        Run("focus off", "focus on");
        Assert.Contains("screen recoder --->pause", Out);
        Assert.Contains("screen recoder --->resume", Out);
        // The first press turns recording off, shows recImg and keeps no local video. The second
        // press turns it back on and removes recImg.
        Run("press GameCanvas SwitchRec");
        Assert.False(ScreenRec.IsRecode);
        Assert.NotNull(Find("recImg"));
        Assert.Empty(ShareREC.ListLocalVideos());
        Run("press GameCanvas SwitchRec");
        Assert.True(ScreenRec.IsRecode);
        Assert.Null(Find("recImg"));
    }

    [Fact]
    public void AudioBufferVolumeRisesOnlyForTheToneOnTheTenthBufferAndTheSoundIsKept()
    {
        ScreenRec rec = new GameObject("ScreenRec").AddComponent<ScreenRec>();
        rec.StartRecoder();
        // Ten buffers taken before any voice is set leave the volume at 0.
        for (int i = 0; i < 10; i++) rec.GetAudioBuffer(Host.Pcm());
        Assert.Equal(0f, rec.volume);
        rec.StartRecoder();
        Engine.voice = 1;
        string tone = Host.Pcm();
        // Even with the voice at 1, volume stays 0 through nine buffers and goes above 15 only on
        // the tenth.
        for (int i = 0; i < 9; i++) rec.GetAudioBuffer(tone);
        Assert.Equal(0f, rec.volume);
        rec.GetAudioBuffer(tone);
        Assert.True(rec.volume > 15);
        rec.StopRecoder();
        // The last 4096 bytes of the kept file equal the hex-decoded tone, so the final buffer is
        // written to the video unchanged.
        byte[] kept = File.ReadAllBytes(ShareREC.GetLocalVideoPath(ShareREC.ListLocalVideos()[0]));
        Assert.Equal(Convert.FromHexString(tone), kept.Skip(kept.Length - 4096));
    }

    [Fact]
    public void FftOfAPureTonePeaksInItsOwnBin()
    {
        // There are 128 samples and exactly 8 sine cycles, so all the energy falls in bin 8. FFTDb
        // returns 64 values, which is half the input length.
        double[] tone = Enumerable.Range(0, 128).Select(n => Math.Sin(2 * Math.PI * 8 * n / 128)).ToArray();
        double[] decibels = new GameObject("ScreenRec").AddComponent<ScreenRec>().FFTDb(tone);
        Assert.Equal(64, decibels.Length);
        Assert.Equal(8, Array.IndexOf(decibels, decibels.Max()));
    }

    [Fact]
    public void MicrophoneVolumeIsBelowWalkingForSilenceAndAboveJumpingForAShout()
    {
        MicroPhoneInput mic = MicroPhoneInput.getInstance();
        mic.StartRecord();
        // Each Engine.Frame(0.1f) advances one frame. Silence reads below 5, and a voice of 0.8
        // reads above 15.
        Engine.Frame(0.1f);
        Assert.True(mic.Volume < 5);
        Engine.voice = 0.8f;
        Engine.Frame(0.1f);
        Assert.True(mic.Volume > 15);
        // HandleAudioData leaves the microphone no longer recording.
        mic.HandleAudioData();
        Assert.False(mic.IsRecording);
    }

    // Sharing
    [Fact]
    public void AKeptVideoIsSharedEveryWay()
    {
        Level(1);
        MoveHero(37.2f);
        // Answering Yes on PromitPanel keeps the video. The share button then passes the message
        // and the newest video path to showShare.
        Run("voice 0.1", "wait 1", "press PromitPanel Yes", "click overShareBtn");
        string video = ShareREC.GetLocalVideoPath(ShareREC.ListLocalVideos().Last());
        Assert.Contains("currentActivity.showShare(NSFW! Check this crazy game! It's controlled by my charming voice!, " + video + ")", Out);
        Run("press GamePanelMgr ShareVideoFaceBook");
        Assert.Contains("sharerec: share panel", Out);
        // YouTube opens ShareInputPanel. Submitting text closes it and shows the success toast.
        Run("press GamePanelMgr ShareVideoYoutube");
        Assert.NotNull(Find("ShareInputPanel"));
        Run("type inputField my best run", "click shareInputBtn");
        Assert.Null(Find("ShareInputPanel"));
        Assert.Contains("java: com.tjutil.Tools.Toast(share success)", Out);
        // Once the file is deleted, the Instagram share shows the fail toast.
        File.Delete(video);
        Run("press GamePanelMgr ShareVideoInstagram");
        Assert.Contains("java: com.tjutil.Tools.Toast(share fail)", Out);
    }

    [Fact]
    public void ADiscardedVideoIsNotShared()
    {
        Level(1);
        MoveHero(37.2f);
        // Answering No discards the recording, so nothing is listed and the hint reports that
        // there is no video.
        Run("voice 0.1", "wait 1", "press PromitPanel No", "click overShareBtn");
        Assert.Empty(ShareREC.ListLocalVideos());
        Assert.Equal("No Rec Viedo", Get<UnityEngine.UI.Text>("hintText").text);
    }
}
