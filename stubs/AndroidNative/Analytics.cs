// Stand-in for the Android analytics plug-in (AndroidGoogleAnalytics, AN_SoomlaGrow), which runs only on an
// Android device. No analytics server is reached: each hit is printed as it would be sent.
using UnityEngine;

public class AndroidGoogleAnalytics {
	public static readonly AndroidGoogleAnalytics instance = new AndroidGoogleAnalytics();

	static void Hit (string hit) {
		Debug.Log("Analytics: " + hit);
	}

	public void StartTracking () {
		Hit("start tracking");
	}

	public void SetTrackerID (string trackingID) {
		Hit("tracker " + trackingID);
	}

	public void SendView (string appScreen) {
		Hit("view " + appScreen);
	}

	public void SendTiming (string category, long intervalInMilliseconds) {
		Hit("timing " + category + " " + intervalInMilliseconds);
	}

	public void SetKey (string key, string value) {
		Hit("key " + key + "=" + value);
	}

	public void EnableAdvertisingIdCollection (bool mode) {
		Hit("advertising id collection " + mode);
	}

	public void SendEvent (string category, string action, string label) {
		Hit("event " + category + " / " + action + " / " + label);
	}

	public void SendEvent (string category, string action, string label, long value) {
		Hit("event " + category + " / " + action + " / " + label + " / " + value);
	}
}

public class AN_SoomlaGrow {
	public static void Init () {
		Debug.Log("Analytics: Soomla Grow started");
	}
}
