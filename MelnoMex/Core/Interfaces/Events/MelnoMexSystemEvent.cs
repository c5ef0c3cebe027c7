using System;
using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.Core.Interfaces.Events
{
    /// <summary>
    /// Base of events the system raises about itself, stamped when made.
    /// </summary>
    public class MelnoMexSystemEvent : IEvent
    {
        public DateTime Timestamp { get; set; } = DateTime.Now;
    }
}
