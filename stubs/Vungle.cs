// Stand-in for the Vungle video-ad SDK: by default an ad is there and watched to the end; the host
// or a test may say otherwise through adAvailable and watchedToEnd.
using System;
using UnityStub;

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; internal set; }
}

public class Vungle
{
    public static bool adAvailable = true;
    public static bool watchedToEnd = true;
    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    internal static void Reset()
    {
        adAvailable = watchedToEnd = true;
        onAdStartedEvent = null;
        onAdFinishedEvent = null;
    }

    public static void init(string androidAppId, string iosAppId, string windowsAppId) { Engine.Print("vungle: init " + androidAppId); }

    public static bool isAdvertAvailable() { return adAvailable; }

    public static void playAd(bool incentivized, string user, int orientation)
    {
        Engine.Print("vungle: play ad");
        if (onAdStartedEvent != null) onAdStartedEvent();
        if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = watchedToEnd });
    }
}
