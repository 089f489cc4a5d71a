/*
 * Sends analytics events for the app. Awake starts tracking, sets the tracker ID, initialises
 * AN_SoomlaGrow, keeps this object across scene loads and starts a one-second counter. Start sends
 * the first screen view and a timing. Each later scene load sends a view named after that scene,
 * and static helpers report shop and ad events.
 */
using UnityEngine;
using System.Collections;

public class GoogleAnalyticsMine : MonoBehaviour {

    /// <summary>
    /// Static, so the count survives scene loads and can be read without a reference to this
    /// component.
    /// </summary>
    public static int secondsInGame;
    /// <summary>
    /// Instance copy of secondsInGame, refreshed each tick; a static field is not shown in the
    /// Inspector.
    /// </summary>
    public int seconds;
	void Awake () {
		
		AndroidGoogleAnalytics.instance.StartTracking();
		AndroidGoogleAnalytics.instance.SetTrackerID("UA-XXXXXXXX-X");
		AN_SoomlaGrow.Init();
		// Keeping the object alive lets OnLevelWasLoaded fire for every later scene and keeps the
		// timer running.
		DontDestroyOnLoad(this.gameObject);
        StartCoroutine(Timer());

	}

    IEnumerator Timer() {
        while (true)
        {
            // WaitForSeconds uses scaled time, so the count stops while Time.timeScale is 0.
            yield return new WaitForSeconds(1);
            secondsInGame++;
            seconds = secondsInGame;
        }

    }
	// Use this for initialization
	void Start () {

        AndroidGoogleAnalytics.instance.SendView("Logo");
        // The cast drops the fraction: 2.7 seconds is sent as 2.
        AndroidGoogleAnalytics.instance.SendTiming("App Started", (long)Time.time);
        AndroidGoogleAnalytics.instance.SetKey("SCREEN", "MAIN");
		AndroidGoogleAnalytics.instance.EnableAdvertisingIdCollection(true);
	}

    void OnLevelWasLoaded (int level) {

        string name = Application.loadedLevelName;
        AndroidGoogleAnalytics.instance.SendView(name);
        print(name);
    }

    public static void Buy (string what, bool inDiamonds, int price) {

        // The currency label comes from the flag, and price is sent as the event value.
        if (inDiamonds) {

            AndroidGoogleAnalytics.instance.SendEvent("Shop", what, "diamonds", price);
        }

        else {

            AndroidGoogleAnalytics.instance.SendEvent("Shop", what, "gold", price);
        }
    }

    public static void UnityAdRewarded (int reward) {
        AndroidGoogleAnalytics.instance.SendEvent("Advertisements", "Unity", "reward", reward);
    }
    public static void ShowFullScreenAd(string type)
    {
        AndroidGoogleAnalytics.instance.SendEvent("Advertisements", type, Application.loadedLevelName);
    }

    public static void BannerNumber(string type)
    {
        AndroidGoogleAnalytics.instance.SendEvent("Banner Number", "Set", type);
    }
}
