// Stand-in for Xamarin.Essentials (its served build throws on every call): called members only.
// Reads the network interfaces of the machine the app runs on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        private static readonly object _gate = new object();
        private static EventHandler<ConnectivityChangedEventArgs> _changed;
        private static NetworkAccess _lastAccess;
        private static ConnectionProfile[] _lastProfiles;

        /// <summary>
        /// Internet when an interface other than loopback is up and has a gateway, Local when such
        /// interfaces are up but none has a gateway, None when none is up.
        /// </summary>
        public static NetworkAccess NetworkAccess
        {
            get
            {
                var up = UpInterfaces();
                if (up.Length == 0)
                {
                    return NetworkAccess.None;
                }
                // Only None, Local or Internet can come from this stub. Xamarin.Essentials asks
                // the platform and can also report Unknown or ConstrainedInternet.
                return up.Any(n => n.GetIPProperties().GatewayAddresses.Count > 0) ? NetworkAccess.Internet : NetworkAccess.Local;
            }
        }

        public static IEnumerable<ConnectionProfile> ConnectionProfiles => UpInterfaces().Select(n => ProfileOf(n.NetworkInterfaceType)).Distinct().ToArray();

        /// <summary>Raised when the access or the set of profiles changes.</summary>
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                lock (_gate)
                {
                    if (_changed == null)
                    {
                        _lastAccess = NetworkAccess;
                        _lastProfiles = ConnectionProfiles.ToArray();
                        NetworkChange.NetworkAddressChanged += OnNetworkChange;
                        NetworkChange.NetworkAvailabilityChanged += OnNetworkChange;
                    }
                    _changed += value;
                }
            }
            remove
            {
                lock (_gate)
                {
                    _changed -= value;
                    if (_changed == null)
                    {
                        NetworkChange.NetworkAddressChanged -= OnNetworkChange;
                        NetworkChange.NetworkAvailabilityChanged -= OnNetworkChange;
                    }
                }
            }
        }

        private static void OnNetworkChange(object sender, EventArgs e)
        {
            EventHandler<ConnectivityChangedEventArgs> changed;
            var access = NetworkAccess;
            var profiles = ConnectionProfiles.ToArray();
            lock (_gate)
            {
                if (access == _lastAccess && profiles.SequenceEqual(_lastProfiles))
                {
                    return;
                }
                _lastAccess = access;
                _lastProfiles = profiles;
                changed = _changed;
            }
            changed?.Invoke(null, new ConnectivityChangedEventArgs(access, profiles));
        }

        private static NetworkInterface[] UpInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                                   .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                                               (n.OperationalStatus == OperationalStatus.Up || n.OperationalStatus == OperationalStatus.Unknown))
                                   .ToArray();
        }

        private static ConnectionProfile ProfileOf(NetworkInterfaceType type)
        {
            switch (type)
            {
                case NetworkInterfaceType.Wireless80211:
                    return ConnectionProfile.WiFi;
                case NetworkInterfaceType.Ethernet:
                case NetworkInterfaceType.Ethernet3Megabit:
                case NetworkInterfaceType.FastEthernetT:
                case NetworkInterfaceType.FastEthernetFx:
                case NetworkInterfaceType.GigabitEthernet:
                    return ConnectionProfile.Ethernet;
                case NetworkInterfaceType.Ppp:
                case NetworkInterfaceType.Wwanpp:
                case NetworkInterfaceType.Wwanpp2:
                    return ConnectionProfile.Cellular;
                default:
                    return ConnectionProfile.Unknown;
            }
        }
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }
        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    /// <summary>
    /// This stub has no Bluetooth member, which Xamarin.Essentials' ConnectionProfile includes, so
    /// no connection is ever reported as Bluetooth here.
    /// </summary>
    public enum ConnectionProfile
    {
        Unknown,
        Cellular,
        Ethernet,
        WiFi
    }
}
