/*
 * A mutable event that holds a title, a message and a display duration, all set through public
 * setters.
 */
using MelnoMex.Interfaces.Client.Events;
using System;

namespace BelvoVio.Features.Alerts
{
    public class NotificationAlert : IEvent
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public TimeSpan TimeToDisplay { get; set; }
    }
}
