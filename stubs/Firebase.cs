// Stand-in for the Firebase Unity SDK, which can't be had here. Nothing is sent anywhere:
// each analytics call writes its name and values to the console. There are no services to
// check or install, so the dependency check returns the status held here.
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        /// <summary>
        /// Stand-in only: what the check returns; only a test sets it.
        /// </summary>
        public static DependencyStatus status = DependencyStatus.Available;

        public static DependencyStatus CheckDependencies() => status;

        public static Task<DependencyStatus> FixDependenciesAsync() => Task.FromResult(status);
    }
}

namespace Firebase.Analytics
{
    public record Parameter(string name, long value)
    {
        public override string ToString() => name + "=" + value;
    }

    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        static void Write(string call, params object[] values)
        {
            Console.WriteLine("Firebase " + call + "(" + string.Join(", ", values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))) + ")");
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled) => Write(nameof(SetAnalyticsCollectionEnabled), enabled);
        public static void SetUserProperty(string name, string property) => Write(nameof(SetUserProperty), name, property);
        public static void SetUserId(string userId) => Write(nameof(SetUserId), userId);
        public static void SetCurrentScreen(string screenName, string screenClass) => Write(nameof(SetCurrentScreen), screenName, screenClass);
        public static void LogEvent(string name) => Write(nameof(LogEvent), name);
        public static void LogEvent(string name, string parameterName, object parameterValue) => Write(nameof(LogEvent), name, parameterName, parameterValue);
        public static void LogEvent(string name, params Parameter[] parameters) => Write(nameof(LogEvent), parameters.Prepend<object>(name).ToArray());
    }
}
