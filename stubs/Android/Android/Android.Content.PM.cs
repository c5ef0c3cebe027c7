// Stand-in for Mono.Android: android.content.pm and android.content.res, over the installed app's files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Emulation;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 0x1,
        Configurations = 0x4000,
        MetaData = 0x80,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
        UiMode = 0x200,
        ScreenLayout = 0x100,
        SmallestScreenSize = 0x800,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class NameNotFoundException : Exception
    {
        public NameNotFoundException(string name) : base(name) { }
    }

    /// <summary>The device's installed packages: the app from its manifest, and the stock apps.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal readonly List<PackageInfo> Installed = new List<PackageInfo>();

        /// <summary>
        /// The flags are ignored here; on Android they choose which extra fields of each
        /// PackageInfo get filled.
        /// </summary>
        public IList<PackageInfo> GetInstalledPackages(PackageInfoFlags flags) => Installed.ToList();

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return Installed.FirstOrDefault(p => p.PackageName == packageName) ?? throw new NameNotFoundException(packageName);
        }

        /// <summary>Null when the package is not installed.</summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            if (Installed.All(p => p.PackageName != packageName)) return null;
            // Android sets the launcher activity as the component, adds NewTask, and gives null
            // for a package that has no launcher activity; this stub sets only the package.
            return new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetPackage(packageName);
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>Files under the app's Assets folder.</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal string Root { get; set; }

        public Stream Open(string fileName)
        {
            var path = Path.Combine(Root ?? "", "Assets", fileName);
            if (!File.Exists(path)) throw new FileNotFoundException(fileName);
            return File.OpenRead(path);
        }

        internal bool Exists(string fileName) => File.Exists(Path.Combine(Root ?? "", "Assets", fileName));

        public string[] List(string path)
        {
            var dir = Path.Combine(Root ?? "", "Assets", path);
            return Directory.Exists(dir) ? Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).ToArray() : new string[0];
        }
    }
}
