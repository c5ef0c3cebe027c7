/*
 * A confirmation user action that pairs content with OK and cancel events and optional button
 * texts. Each value is fixed by the constructor used.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Alerts
{
    public class UserQuestion : IUserAction
    {
        public string Title { get; private set; }
        public string Content { get; private set; }
        public IEvent Ok { get; private set; }
        public string OkText { get; private set; }
        public IEvent Cancel { get; private set; }
        public string CancelText { get; private set; }

        public UserQuestion() { }
        /// <summary>
        /// Short form: the title defaults to "Confirm", Cancel defaults to null, and OkText and
        /// CancelText stay null.
        /// </summary>
        public UserQuestion(string content, IEvent onOk, IEvent onCancel = null, string title = "Confirm")
        {
            Title = title;
            Content = content;
            Ok = onOk;
            Cancel = onCancel;
        }

        /// <summary>
        /// Full form: it sets every property, including custom texts for both buttons.
        /// </summary>
        public UserQuestion(string title, string content, string okText, IEvent onOk, string cancelText, IEvent onCancel)
        {
            Title = title;
            Content = content;
            OkText = okText;
            Ok = onOk;
            CancelText = cancelText;
            Cancel = onCancel;
        }
    }
}
