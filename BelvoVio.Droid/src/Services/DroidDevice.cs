using Android.Content;
using Android.Net;
using Android.OS;
using MelnoMex.BelvoVio.Domain.Client.Services;

namespace BelvoVio.Droid.Services
{
    /// <summary>
    /// The installed app's version, the Android release and the active network, as plain text.
    /// </summary>
    public class DroidDevice : IDevice
    {
        public string GetVersion()
        {
            var context = Xamarin.Forms.Forms.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        public string GetOS()
        {
            return "Android " + Build.VERSION.Release;
        }

        /// <summary>
        /// "WIFI" or "MOBILE" while connected, otherwise "None".
        /// </summary>
        public string GetConnection()
        {
            var connectivity = (ConnectivityManager)Xamarin.Forms.Forms.Context.GetSystemService(Context.ConnectivityService);
            var network = connectivity?.ActiveNetworkInfo;
            return network != null && network.IsConnected ? network.TypeName : "None";
        }
    }
}
