// Stand-in for Xamarin.Essentials' Android-only members (Platform), which take Android types and so live with the
// device; the rest of Xamarin.Essentials has its own stand-in (stubs/Xamarin.Essentials).
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>The activity Init was last given.</summary>
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
        }

        /// <summary>Answers Essentials' own permission requests; this stand-in makes none, so there is nothing to complete.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
