/*
 * Batch payload pairing a list of ClientEvent records with the app name, version, device OS and
 * device name.
 */
using System.Collections.Generic;

namespace BelvoVio
{
    public class AppEvents
    {
        public string AppName { get; set; }

        public string AppVersion { get; set; }

        public string DeviceOS { get; set; }

        public string DeviceName { get; set; }

        public List<ClientEvent> Events { get; set; }
    }
}
