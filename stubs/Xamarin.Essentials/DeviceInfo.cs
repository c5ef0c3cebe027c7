// Stand-in for Xamarin.Essentials (its served build throws on every call): called members only.
// The device is the machine the app runs on; facts it does not expose read "Unknown".
using System;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Model => ReadFirst("/sys/class/dmi/id/product_name", "/sys/firmware/devicetree/base/model") ?? "Unknown";

        public static string Manufacturer => ReadFirst("/sys/class/dmi/id/sys_vendor") ?? "Unknown";

        public static string Name => Environment.MachineName;

        public static string VersionString => Version.ToString();

        public static Version Version => Environment.OSVersion.Version;

        /// <summary>
        /// Windows gives "Windows" here, whereas Xamarin.Essentials names that platform "UWP".
        /// </summary>
        public static DevicePlatform Platform => new DevicePlatform(OperatingSystem.IsAndroid() ? "Android"
                                                                    : OperatingSystem.IsIOS() ? "iOS"
                                                                    : OperatingSystem.IsMacOS() ? "macOS"
                                                                    : OperatingSystem.IsWindows() ? "Windows"
                                                                    : OperatingSystem.IsLinux() ? "Linux"
                                                                    : "Unknown");

        /// <summary>Virtual when the CPU reports a hypervisor (Linux), physical otherwise.</summary>
        public static DeviceType DeviceType
        {
            get
            {
                var cpu = ReadFirst("/proc/cpuinfo");
                if (cpu == null)
                {
                    return DeviceType.Unknown;
                }
                // Xamarin.Essentials reports Virtual for an emulator or simulator; this stub
                // reports Virtual only when a flags line of /proc/cpuinfo lists hypervisor, and
                // Unknown when that file gives no text.
                return cpu.Split('\n').Any(l => l.StartsWith("flags") && l.Split(' ').Contains("hypervisor")) ? DeviceType.Virtual : DeviceType.Physical;
            }
        }

        private static string ReadFirst(params string[] paths)
        {
            foreach (var path in paths)
            {
                try
                {
                    var text = File.ReadAllText(path).Trim('\0', ' ', '\n');
                    if (text.Length > 0)
                    {
                        return text;
                    }
                }
                catch (Exception)
                {
                    // Not on this machine, or not readable: try the next one.
                }
            }
            return null;
        }
    }

    public readonly struct DevicePlatform
    {
        private readonly string _name;

        public DevicePlatform(string name)
        {
            _name = name;
        }

        public override string ToString() => _name ?? "Unknown";
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }
}
