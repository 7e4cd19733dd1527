// Stand-in for the AppCenter SDK (Microsoft.AppCenter, .Analytics, .Crashes), which no package here
// serves. No analytics service is rebuilt: calls are accepted, written to
// System.Diagnostics.Trace and sent nowhere.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Accepts the app secret and the service types to start; the secret is not written out.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            string names = services == null ? string.Empty : string.Join(", ", services.Where(s => s != null).Select(s => s.Name));
            Trace.WriteLine("AppCenter stand-in: start " + names + " (nothing is sent).");
        }

        public static void SetCountryCode(string countryCode)
        {
            Trace.WriteLine("AppCenter stand-in: country code " + countryCode + ".");
        }

        internal static string Format(IDictionary<string, string> properties)
        {
            if (properties == null || properties.Count == 0)
                return string.Empty;
            return " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Trace.WriteLine("AppCenter stand-in: event " + name + AppCenter.Format(properties) + " (not sent).");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            string error = exception == null ? "(no exception)" : exception.GetType().FullName + ": " + exception.Message;
            Trace.WriteLine("AppCenter stand-in: error " + error + AppCenter.Format(properties) + " (not sent).");
        }
    }
}
