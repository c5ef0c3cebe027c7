// Stand-in for Xam.Plugin.DeviceInfo (not served by any registry): only the members the app calls.
namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Model { get; }
        Platform Platform { get; }
        /// <summary>The operating system's version.</summary>
        string Version { get; }
    }

    public enum Platform
    {
        Unknown,
        Android,
        iOS,
        Windows,
        macOS,
        Linux
    }
}
