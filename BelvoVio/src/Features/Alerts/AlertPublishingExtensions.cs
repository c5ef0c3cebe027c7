/*
 * Lets a publish delegate send loading and error events in one call, for example
 * publish.UserError(message). The message of ToggleIsLoading and the title of UserError may be
 * left null.
 */
using System;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Alerts
{
    /// <summary>
    /// Shorthands for publishing the alerts the alert orchestrator shows.
    /// </summary>
    public static class AlertPublishingExtensions
    {
        public static void ToggleIsLoading(this Action<IEvent> publish, string message = null)
        {
            publish(new ToggleIsLoading(message));
        }

        public static void ToggleOffLoading(this Action<IEvent> publish)
        {
            publish(new ToggleOffLoading());
        }

        public static void UserError(this Action<IEvent> publish, string content, string title = null)
        {
            publish(new UserError(content, title));
        }
    }
}
