/*
 * Exposes a factory that wraps an activity in an Autofac module for container registration.
 */
using Autofac;
using Android.App;
using Autofac.Core;

namespace BelvoVio.Droid.Services
{
    public class AppInsights
    {
        public static IModule Create(Activity activity)
        {
            return new DroidAppInsightsModule(activity);
        }
    }
}
