// Stand-in for Xamarin.Essentials (its served build throws on every call): called members only.
using System;
using System.Reflection;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The running app, read from the assembly of the current Xamarin.Forms Application (the
    /// entry assembly when there is none).
    /// </summary>
    public static class AppInfo
    {
        private static Assembly App => Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly();

        private static Version AppVersion => App?.GetName().Version ?? new Version(0, 0, 0, 0);

        /// <summary>The product name the app's assembly declares.</summary>
        public static string Name => App?.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? PackageName;

        public static string PackageName => App?.GetName().Name;

        public static string VersionString => AppVersion.ToString(3);

        public static string BuildString => AppVersion.Revision.ToString();
    }
}
