/*
 * Two events: ToggleIsLoading carries an optional message that defaults to null, and
 * ToggleOffLoading carries nothing.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Alerts
{
    public class ToggleIsLoading : IEvent
    {
        public string Message { get; private set; }

        public ToggleIsLoading(string message = null)
        {
            Message = message;
        }
    }

    public class ToggleOffLoading : IEvent
    {
    }
}
