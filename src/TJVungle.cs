/*
 * Wraps the Vungle SDK for video ads and reports outcomes as ADResult names through one stored
 * CallBackInfo. Start initializes Vungle and hooks its start and finish events. ShowVideo stores
 * the caller's callback, then either plays an ad or reports NoAd at once.
 */
using UnityEngine;



public class TJVungle : MonoBehaviour {

    private static CallBackInfo CallBack;
    public enum ADResult
    {
        NoAd,
        BeShowed,
        ShowSuccess,
        Close
    }
	// Use this for initialization
	void Start () {
		Vungle.init ("YOUR_VUNGLE_APP_ID", "YOUR_VUNGLE_APP_ID", "Test_Windows");
        Vungle.onAdStartedEvent += () =>
        {
            CallBack.Run(ADResult.BeShowed.ToString());
        };
        Vungle.onAdFinishedEvent += (args) =>
        {
            // A fully watched video reports ShowSuccess; an early exit reports Close.
            if (args.IsCompletedView)
            {
                CallBack.Run(ADResult.ShowSuccess.ToString());
            }
            else
            {
                
                CallBack.Run(ADResult.Close.ToString());
            }
        };
    }
    public static void ShowVideo(CallBackInfo cbi,bool incentivized= false)
    {
        // Only the latest callback is kept, so events from an earlier ad report to the newest
        // caller.
        CallBack = cbi;
        if (Vungle.isAdvertAvailable())
        {
            Vungle.playAd(incentivized, string.Empty, 6);
        }
        else
        {
            CallBack.Run(ADResult.NoAd.ToString());
        }
    }
    
}
