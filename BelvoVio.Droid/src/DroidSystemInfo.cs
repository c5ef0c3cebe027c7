/*
 * Supplies the app version to the shared AppSystemInfo base by reading the installed package's
 * VersionName through the Forms context on every read of Version; credentials go straight to the
 * base.
 */
using System;
using Android.OS;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.BelvoVio.Domain.Client.Services;

namespace BelvoVio.Droid
{
    public class DroidSystemInfo : AppSystemInfo
    {
        public DroidSystemInfo(IUserCredentials credentials) : base(credentials) { }

        public override string Version { get
            {
                var context = Xamarin.Forms.Forms.Context;
                return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
            }
        }
    }
}
