/*
 * Keeps one persistent TJSDK object and routes the game's ranking, banner, interstitial and
 * rewarded-video requests to per-platform wrappers. Awake keeps the first instance across scene
 * loads and destroys later copies. Start starts Umeng analytics and, on Android, subscribes to
 * TJHomeWatcherReceiver.OnHomekey. On Android, banners and interstitials go to TJFacebookAD and
 * incentivized videos go to TJVungle. The iPhone cases do nothing.
 */
using UnityEngine;

public class TJSDK : MonoBehaviour
{
    public static TJSDK Instance;

	public static bool isFirst = true;
    bool onHome = false;

	void Awake()
	{
		// A later copy, for example from reloading the scene that holds this object, destroys
		// itself, so only the first instance and its single home-key subscription remain.
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY","renren");
	    switch (Application.platform)
	    {
            case RuntimePlatform.IPhonePlayer:
	            break;
            case RuntimePlatform.Android:
	            // Android only: a home-key or activity-switch event sets onHome, which makes
	            // the next resume show an interstitial.
	            TJHomeWatcherReceiver.OnHomekey += delegate
	            {
	                onHome = true;
	            };

	            break;
	        
	    }
	}

    void OnApplicationPause(bool pause)
    {

        if (pause)
        {
            
        }
        else
        {
            // Clearing onHome before showing the ad limits it to one interstitial per home-key
            // event, with no callback passed.
            if (onHome)
            {
                onHome = false;
                ShowInterstitial(null);
            }
        }
    }


    public static void ShowRanking(string id)
    {
        // Leaderboard calls go to TJGooglePlay on every platform, with no platform switch.
        TJGooglePlay.ShowLeaderboards(id);
    }

    public static void SubmitScore(string id,long score)
    {
        TJGooglePlay.SubmitScore(id, score);
    }

    public static void ShowBanner(bool show)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                
                break;
            case RuntimePlatform.Android:
                TJFacebookAD.ShowBanner(show);
                break;
        }
    }

    public static void ShowInterstitial(CallBackInfo cbi)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
         
                break;
            case RuntimePlatform.Android:
                TJFacebookAD.ShowInterstitial(cbi);
                break;
        }
    }

    public static void ShowIncentivized(CallBackInfo cbi)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:   
                break;
            case RuntimePlatform.Android:
                TJVungle.ShowVideo(cbi, true);
                break;
            // Platforms other than iPhone and Android, such as the editor, report ShowSuccess at
            // once, so reward code can run without an ad.
            default:
                cbi.Run(TJVungle.ADResult.ShowSuccess.ToString());
                break;
        }
    }
}
