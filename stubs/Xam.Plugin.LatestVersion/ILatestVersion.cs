// Stand-in for Xam.Plugin.LatestVersion (not served by any registry): only the members the app calls.
using System.Threading.Tasks;

namespace Plugin.LatestVersion.Abstractions
{
    public interface ILatestVersion
    {
        /// <summary>The version of the app installed on this device.</summary>
        string InstalledVersionNumber { get; }

        /// <summary>The version the app store offers for the app with this id.</summary>
        Task<string> GetLatestVersionNumber(string appName);

        /// <summary>Opens this app's page in the app store.</summary>
        Task OpenAppInStore();
    }
}
