/*
 * A dialog user action that holds content, an optional title and an optional OnOk event. Both
 * optional values default to null.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Alerts
{
    public class DialogAlert : IUserAction
    {
        public string Title { get; private set; }
        public IEvent OnOk { get; private set; }
        public string Content { get; private set; }

        public DialogAlert() { }

        public DialogAlert(string content, string title = null, IEvent onOk = null)
        {
            Title = title;
            OnOk = onOk;
            Content = content;
        }
    }
}
