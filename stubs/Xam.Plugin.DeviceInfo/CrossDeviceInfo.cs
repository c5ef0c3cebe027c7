// Stand-in for Xam.Plugin.DeviceInfo (not served by any registry): only the members the app
// calls. The device facts come from the Xamarin.Essentials stand-in's DeviceInfo.
using System;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();

        private class DeviceInfoImplementation : IDeviceInfo
        {
            public string Model => Xamarin.Essentials.DeviceInfo.Model;

            public Platform Platform => Enum.TryParse(Xamarin.Essentials.DeviceInfo.Platform.ToString(), out Platform platform) ? platform : Platform.Unknown;

            public string Version => Xamarin.Essentials.DeviceInfo.VersionString;
        }
    }
}
