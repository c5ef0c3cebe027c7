// Stand-in for Xam.Plugin.LatestVersion (not served by any registry): only the members the app
// calls. The latest version is read from the app's store page at the address format in the
// LATEST_VERSION_STORE_URL environment variable ({0} = the app id); with none set there is no
// store to ask and the lookup throws, as it does on a device with no store. The installed version and
// the app id come from the Xamarin.Essentials stand-in's AppInfo, and the store page is opened
// as a market:// URI through its Launcher.
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Plugin.LatestVersion.Abstractions;
using Xamarin.Essentials;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static ILatestVersion Current { get; } = new LatestVersionImplementation();

        private class LatestVersionImplementation : ILatestVersion
        {
            public string InstalledVersionNumber => AppInfo.VersionString;

            public async Task<string> GetLatestVersionNumber(string appName)
            {
                var store = Environment.GetEnvironmentVariable("LATEST_VERSION_STORE_URL");
                if (string.IsNullOrEmpty(store))
                {
                    throw new InvalidOperationException("No app store is set (LATEST_VERSION_STORE_URL)");
                }

                using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    var page = await http.GetStringAsync(string.Format(store, Uri.EscapeDataString(appName ?? ""))).ConfigureAwait(false);
                    // The store page carries the current version as [[["1.2.3"]]
                    var match = Regex.Match(page, @"\[\[\[""(\d+(?:\.\d+)+)""\]\]");
                    if (!match.Success)
                    {
                        throw new FormatException($"The store page of {appName} shows no version");
                    }
                    return match.Groups[1].Value;
                }
            }

            public Task OpenAppInStore()
            {
                return Launcher.OpenAsync(new Uri("market://details?id=" + AppInfo.PackageName));
            }
        }
    }
}
