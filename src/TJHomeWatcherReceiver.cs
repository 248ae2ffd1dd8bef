/*
 * Bridges an Android Java home-key watcher to Unity. Start creates the
 * com.tj.sdk.TJHomeWatcherReceiver object and calls Init. Pausing unregisters its receiver and
 * resuming registers it again. String events passed to TJHomeWatcherReceiver_OnReceive are matched
 * by name: "Homekey" and "ActivitySwitch" both raise the static OnHomekey action, and "Lock" and
 * "Assist" only log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TJHomeWatcherReceiver : MonoBehaviour {

    private static AndroidJavaObject _TJHomeWatcherReceiver;

    /// <summary>
    /// Static, so other components can subscribe without a reference to this one; null means no
    /// listener.
    /// </summary>
    public static Action OnHomekey = null;

	void Start () {
        Debug.Log("TJHomeWatcherReceiver Init");
        _TJHomeWatcherReceiver = new AndroidJavaObject("com.tj.sdk.TJHomeWatcherReceiver");
        _TJHomeWatcherReceiver.Call("Init");
        Debug.Log("TJHomeWatcherReceiver Init end");
	}


    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // These null checks skip the Java call when Start has not yet created the object.
            if (_TJHomeWatcherReceiver != null)
            {
                _TJHomeWatcherReceiver.Call("UnregisterHomeKeyReceiver");
            }
        }
        else
        {
            if (_TJHomeWatcherReceiver != null)
            {
                _TJHomeWatcherReceiver.Call("RegisterHomeKeyReceiver");
            }
        }
    }


    private static Dictionary<string,int> dd;
    public void TJHomeWatcherReceiver_OnReceive(string param)
    {
        switch (param)
        {
            case "Homekey":
                Debug.Log("Homekey");
                if (OnHomekey != null)
                {
                    OnHomekey();
                }

                break;
            // An activity switch raises the same action as the home key, so listeners cannot tell
            // the two apart; strings matching no case are ignored.
            case "ActivitySwitch":
                Debug.Log("ActivitySwitch");
                if (OnHomekey != null)
                {
                    OnHomekey();
                }
                break;
            case "Lock":
                Debug.Log("Lock");
                break;
            case "Assist":
                Debug.Log("Assist");
                break;
        }
    }
}
