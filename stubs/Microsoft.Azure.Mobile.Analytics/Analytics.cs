// Stand-in for Microsoft.Azure.Mobile.Analytics (not served by any registry): analytics is not
// rebuilt, so an event goes to the trace listeners.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.Azure.Mobile.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Trace.WriteLine($"Analytics: {name} {string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value))}");
        }
    }
}
