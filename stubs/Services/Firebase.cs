// Stand-in for the analytics service (Firebase, Firebase.Analytics): the dependency check reports
// Available, and each logged event prints one line with its name and parameter.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavilableMissing, UnavailablePermission, UnavailableUpdating, UnavailableUpdaterequired, UnavailableOther }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        /// <summary>
        /// These three keep nothing in this stub, whereas Firebase Analytics stores the setting,
        /// the property and the user id.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled) { }
        public static void SetUserProperty(string name, string property) { }
        public static void SetUserId(string userId) { }

        public static void LogEvent(string name) => Console.WriteLine("[analytics] " + name);
        public static void LogEvent(string name, string parameterName, double parameterValue) => Console.WriteLine($"[analytics] {name} {parameterName}={parameterValue}");
        public static void LogEvent(string name, string parameterName, long parameterValue) => Console.WriteLine($"[analytics] {name} {parameterName}={parameterValue}");
    }
}
