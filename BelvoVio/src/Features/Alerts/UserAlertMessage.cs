using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Alerts
{
    /// <summary>
    /// A message for the user with a title, shown as an alert.
    /// </summary>
    public class UserAlertMessage : IEvent
    {
        public string Title { get; private set; }
        public string Message { get; private set; }

        public UserAlertMessage(string title, string message)
        {
            Title = title;
            Message = message;
        }
    }
}
