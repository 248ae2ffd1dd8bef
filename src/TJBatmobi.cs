/*
 * Creates the Android Java TJBatmobi object on start and calls its Init with an app key.
 */
using UnityEngine;
public class TJBatmobi : MonoBehaviour {

    private static AndroidJavaObject _TJBatmobi = null;
	void Start () {
        _TJBatmobi = new AndroidJavaObject("com.tj.sdk.TJBatmobi");
        _TJBatmobi.Call("Init","YOUR_BATMOBI_APP_KEY");
        
	}
	
}
