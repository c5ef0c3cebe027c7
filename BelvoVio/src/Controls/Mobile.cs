using System.Collections.Generic;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Usage telemetry: sends a named event with its properties to the analytics service.
    /// </summary>
    public static class Mobile
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties)
        {
            Analytics.TrackEvent(name, properties);
        }
    }
}
