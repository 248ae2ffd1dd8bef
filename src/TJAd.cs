/*
 * Two components wrap Android Java classes; each one creates its Java object in Start and calls
 * Init. The static SubmitScore and ShowLeaderboards methods forward to the TJGooglePlay object and
 * do nothing until its Start has run.
 */
using UnityEngine;

public class TJBusinessReceiver : MonoBehaviour {

	void Start() {
		_TJBusinessReceiver = new AndroidJavaObject("com.tj.sdk.TJBusinessReceiver");
		_TJBusinessReceiver.Call("Init");
	}

	/// <summary>
	/// Kept in a static field so the Java object stays referenced after Start returns.
	/// </summary>
	static AndroidJavaObject _TJBusinessReceiver = null;
}

public class TJGooglePlay : MonoBehaviour {

	// Use this for initialization
	void Start() {
		_TJGooglePlay = new AndroidJavaObject("com.tj.sdk.TJGooglePlay");
		_TJGooglePlay.Call("Init");
	}

	public void debug(string s) {
		Debug.Log(s);
	}

	public static void SubmitScore(string id, long score) {
		if (_TJGooglePlay == null)
			return;
		// The score is passed as a long inside the argument array.
		_TJGooglePlay.Call("SubmitScore", new object[2] { id, score });
	}

	public static void ShowLeaderboards(string id) {
		if (_TJGooglePlay == null)
			return;
		_TJGooglePlay.Call("ShowLeaderboards", new object[1] { id });
	}

	static AndroidJavaObject _TJGooglePlay = null;
}
