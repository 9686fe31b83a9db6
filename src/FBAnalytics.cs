/*
 * Sends gameplay, purchase, button and screen events to Firebase Analytics from a Unity singleton.
 * Awake checks Firebase's dependencies, asks Firebase to fix them if they are not available, and
 * calls Initialize once they are. Initialize enables collection and sets a user property and ID.
 * Each Track method logs one event, often naming it from its argument.
 */
using UnityEngine;
using Firebase;
using Firebase.Analytics;

public class FBAnalytics : MonoSingleton<FBAnalytics>
{

	/// <summary>
	/// Starts as unavailable and is overwritten by Awake, then again inside the fix continuation.
	/// </summary>
	DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

	// Use this for initialization
	void Awake ()
    {
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            // Initialize runs only if the recheck after the asynchronous fix reports Available;
            // otherwise an error is logged and Initialize is not called.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    Initialize();
                }
                else
                {
                    Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
        {
            Initialize();
        }
    }

    public void Initialize()
    {
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        Debug.Log("Set user properties.");
        // Set the user's sign up method.
        FirebaseAnalytics.SetUserProperty(
          FirebaseAnalytics.UserPropertySignUpMethod,
          "Google");
        // Set the user ID.
        FirebaseAnalytics.SetUserId("pnt");
    }

    public void TrackGameOver(float score)
    {
        FirebaseAnalytics.LogEvent("GameOver", "score", score);
    }
    public void TrackFirstGameOver(float score)
    {
        FirebaseAnalytics.LogEvent("FirstGameOver", "score", score);
    }
    public void TrackPlay(int idItem)
    {
        // The item id becomes part of the event name, so TrackPlay(3) logs "play_3" with no
        // parameters.
        FirebaseAnalytics.LogEvent("play_" + idItem);
    }

    public void TrackUnlockItem(int itemId, int gameCount)
    {
        FirebaseAnalytics.LogEvent("buy_item_" + itemId, new Parameter("gameCount", gameCount));
    }
    public void TrackGamePlayLength(float length)
    {
        FirebaseAnalytics.LogEvent("gameplay", "length", length);
    }
    public void TrackButton(string btnName)
    {
        // Lowercasing means "Shop" and "shop" both log "button_shop"; a null name throws before
        // anything is logged.
        FirebaseAnalytics.LogEvent("button_" + btnName.ToLower());
    }
    public void TrackClickRateUs(string btnName)
    {
        FirebaseAnalytics.LogEvent("rate_us_" + btnName.ToLower());
    }
    public void TrackClickPromotion(string btnName)
    {
        // The button name goes into a "button" parameter as given, not into the event name.
        FirebaseAnalytics.LogEvent("Promotion", "button", btnName);
    }
    public void TrackUpdateGame(string button)
    {
        FirebaseAnalytics.LogEvent("UpdateGame", "button", button);
    }

    public void TrackWatchVideoAds(string location)
    {
        FirebaseAnalytics.LogEvent("video_" + location.ToLower());
    }

    public void TrackBuyIAP(string pack, int gameCount)
    {
        FirebaseAnalytics.LogEvent("iap_buy_" + pack, new Parameter("gameCount", gameCount));
    }

    public void TrackBuyIAPSuccess(string pack, int gameCount)
    {
        // The pack is appended directly, so pack "gold" gives the event "iap_successgold".
        FirebaseAnalytics.LogEvent("iap_success" + pack, new Parameter("gameCount", gameCount));
    }

    public void TrackScreen(string screenName, string screenClass)
    {
        // Records the current screen name and class instead of logging an event.
        FirebaseAnalytics.SetCurrentScreen(screenName, screenClass);
    }
}
