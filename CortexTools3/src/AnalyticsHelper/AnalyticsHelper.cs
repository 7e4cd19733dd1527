/*
 * Passes the program's events and crashes straight through to AppCenter's Analytics and Crashes,
 * keeping no state of its own.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace CortexTools3.AnalyticsHelper
{
    /// <summary>
    /// Hands the program's events and crashes on to AppCenter.
    /// </summary>
    public static class AnalyticsHelper
    {
        public static void TrackEvent(string category, string name, string value)
        {
            // The category becomes the event name, and the event carries one property that maps
            // name to value.
            Analytics.TrackEvent(category, new Dictionary<string, string> { { name, value } });
        }

        public static void TrackCrash(Exception ex)
        {
            Crashes.TrackError(ex);
        }
    }
}
