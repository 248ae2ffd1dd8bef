/*
 * Bridges to the Android Java class com.tj.sdk.TJFacebookAD for banner and interstitial ads. Start
 * creates the Java object. The static calls forward to it, so they need Start to have run. Result
 * messages come back as pipe-separated strings. These are routed to the CallBackInfo registered in
 * CallBackManager, keyed by ADResult member names.
 */
using UnityEngine;

public class TJFacebookAD : MonoBehaviour
{
    /// <summary>
    /// Static, so ShowBanner and ShowInterstitial can be called without a reference to the
    /// component.
    /// </summary>
    private static AndroidJavaObject _TJFacebookAD = null;

	void Start () {
        Debug.Log("init fb ad");
        //参数一：banner ，参数二：interstitial
        _TJFacebookAD = new AndroidJavaObject("com.tj.sdk.TJFacebookAD");
        _TJFacebookAD.Call("Init", "", "YOUR_FACEBOOK_INTERSTITIAL_PLACEMENT_ID"); 
        Debug.Log("init fb ad end");
	}

 
    public static void ShowBanner(bool show)
    {
        _TJFacebookAD.Call("ShowBanner", show);
    }

    public static void ShowInterstitial(CallBackInfo cbi)
    {
        // Only the registry key is passed to Java, and Java echoes it back in later messages.
        _TJFacebookAD.Call("ShowInterstitial", CallBackManager.Set(cbi));
    }

 


    /// <summary>
    /// 收到前端广告回调
    /// </summary>
    /// <param name="param"></param>
    public void TJFacebookAD_OnADCallBack(string param)  
    {
        // Expected format is kind|event|key. For example, "Interstitial|NoAD|id123" runs the 没有广告
        // handler of the entry stored as id123.
        var arr = param.Split('|');

        switch (arr[0])
        {
            case "Banner":
                switch (arr[1])
                {
                    case "AdClicked":
                        break;
                    case "AdLoaded":
                        break;
                    case "OnError":
                        // For banner errors, the detail is in the third field.
                        Debug.Log("error = " + arr[2]);
                        break;
                }
                break;
            case "Interstitial":
                switch (arr[1])
                {
                    case "OnClicked":
                        break;
                    case "OnLoaded":
                        Debug.Log("Interstitial OnLoaded"); 
                        break;
                    case "OnDisplayed":
                        // The entry is kept so that later events for the same ad can still find
                        // it.
                        CallBackManager.Get(arr[2],false).Run(CallBackManager.ADResult.展示结束.ToString());
                        break;
                    case "OnDismissed":
                        // Dismissal is a final event, so the entry is removed after its handler
                        // runs.
                        CallBackManager.Get(arr[2]).Run(CallBackManager.ADResult.关闭.ToString());
                        break;
                    case "OnError":
                        // For interstitial errors, the detail is in the fourth field, and the
                        // entry is neither run nor removed.
                        Debug.Log("error = " + arr[3]);
                        break;
                    case "StartShow":
                        CallBackManager.Get(arr[2], false).Run(CallBackManager.ADResult.开始展示.ToString());
                        break;
                    case "NoAD":
                        // Having no ad also ends the request and removes the entry.
                        CallBackManager.Get(arr[2]).Run(CallBackManager.ADResult.没有广告.ToString());
                        break;

                }
                break;
        }
    }
}
