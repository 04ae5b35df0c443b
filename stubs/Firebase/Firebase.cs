// Stand-in for Firebase (the dependency check and Analytics), an analytics service: the
// dependencies are available, and each analytics call is written to the log.
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavailableMissing, UnavailablePermission, UnavailableUpdating, UnavailableUpdaterequired, UnavailableOther }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string text;
        public Parameter(string name, object value) { text = name + "=" + value; }
    }

    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";
        public const string EventLogin = "login";
        public const string EventPostScore = "post_score";
        public const string EventEcommercePurchase = "ecommerce_purchase";
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventLevelUp = "level_up";
        public const string ParameterScore = "score";
        public const string ParameterLevel = "level";
        public const string ParameterCharacter = "character";

        static void Log(string text) => Debug.Log("Firebase Analytics: " + text);
        public static void SetAnalyticsCollectionEnabled(bool enabled) => Log("collection " + enabled);
        public static void SetUserProperty(string name, string value) => Log("user property " + name + "=" + value);
        public static void SetUserId(string id) => Log("user id " + id);
        public static void SetMinimumSessionDuration(TimeSpan duration) => Log("minimum session " + duration);
        public static void SetSessionTimeoutDuration(TimeSpan duration) => Log("session timeout " + duration);
        public static void LogEvent(string name) => Log(name);
        public static void LogEvent(string name, string parameter, object value) => Log(name + " " + parameter + "=" + value);
        public static void LogEvent(string name, params Parameter[] parameters) => Log(name + " " + string.Join(" ", parameters.Select(p => p.text)));
    }
}
