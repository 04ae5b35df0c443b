/*
 * Starts Firebase Analytics once Firebase's dependency check passes, and offers one method per
 * game event to log. Start stores the instance and begins the asynchronous check. Only a
 * DependencyStatus of Available leads to InitializeFirebase. That method turns collection on, sets
 * a user property, a user id and session timings, marks firebaseInitialized and logs a login
 * event. The Analytics methods do not consult firebaseInitialized.
 */
using UnityEngine;
using System;
using Firebase;
using Firebase.Analytics;

public class FireBaseManager : MonoBehaviour {
    private static FireBaseManager _instance;

    protected bool firebaseInitialized = false;
    private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    public static FireBaseManager GetInstance() {
        return _instance;
    }

    // Use this for initialization
    void Start () {
        _instance = this;

        // The continuation runs when the asynchronous check finishes, after Start has already
        // returned.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available) {
                InitializeFirebase();
            } else {
                Debug.LogError(
                  "Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });

    }

    private void InitializeFirebase() {

        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        Debug.Log("Set user properties.");
        // Set the user's sign up method.
        FirebaseAnalytics.SetUserProperty(
          FirebaseAnalytics.UserPropertySignUpMethod,
          "Google");
        // Set the user ID: this device's own.
        FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);

        // Sessions count only after 10 seconds of activity and end after 30 minutes idle.
        FirebaseAnalytics.SetMinimumSessionDuration(new TimeSpan(0, 0, 10));
        FirebaseAnalytics.SetSessionTimeoutDuration(new TimeSpan(0, 30, 0));

        firebaseInitialized = true;
        AnalyticsLogin();
    }

    public void AnalyticsLogin() {
        Debug.Log("Logging a login event.");
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
    }

    public void AnalyticsLevelFinish(int level) {

        Debug.Log("Logging a progress event.");
        // Uses a custom event name and parameter, and the int level is logged as a numeric value.
        FirebaseAnalytics.LogEvent("LevelFinish", "level", level);
    }

    public void AnalyticsLevelFail(int level) {

        Debug.Log("Logging a progress event.");
        FirebaseAnalytics.LogEvent("LevelFail", "level", level);
    }

    public void AnalyticsScore(int score) {
        Debug.Log("Logging a post-score event.");
        FirebaseAnalytics.LogEvent(
          FirebaseAnalytics.EventPostScore,
          FirebaseAnalytics.ParameterScore,
          score);
    }

    /// <summary>
    /// The amount is an int under a custom "usd" parameter, so only whole units are logged.
    /// </summary>
    public void AnalyticsPurchaseFinish(int dollar) {
        Debug.Log("Logging a group join event.");

        FirebaseAnalytics.LogEvent(
          FirebaseAnalytics.EventEcommercePurchase,
          "usd",
          dollar);
    }

    /// <summary>
    /// Coins are logged under a custom "coins" parameter on the standard earn-virtual-currency
    /// event.
    /// </summary>
    public void AnalyticsGetReward(int coinsNum) {
        Debug.Log("Logging a group join event.");

        FirebaseAnalytics.LogEvent(
          FirebaseAnalytics.EventEarnVirtualCurrency,
          "coins",
          coinsNum);
    }

    public void AnalyticsClickHouseAd(string gameName) {
        Debug.Log("Logging a group join event.");

        FirebaseAnalytics.LogEvent(
          "ClickHouseAd",
          "gameName",
          gameName);
    }

    public void AnalyticsLevelUp() {
        Debug.Log("Logging a level up event.");
        // Sends fixed parameter values whatever the game state: a level of 5, a character string
        // and an accuracy of 3.14.
        FirebaseAnalytics.LogEvent(
          FirebaseAnalytics.EventLevelUp,
          new Parameter[]{
            new Parameter(FirebaseAnalytics.ParameterLevel, 5L),
            new Parameter(FirebaseAnalytics.ParameterCharacter, "mrspoon"),
            new Parameter("hit_accuracy", 3.14f),
          });
    }

    // Update is called once per frame
    void Update () {
	
	}
}
