using System;
using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.Core.Interfaces.Events
{
    /// <summary>
    /// How the app is doing, as it reports to support: who it is and when it said so.
    /// </summary>
    public class SystemStatusEvent : IEvent
    {
        public string SystemName { get; set; }
        public string Version { get; set; }
        public string Tenant { get; set; }
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
    }
}
