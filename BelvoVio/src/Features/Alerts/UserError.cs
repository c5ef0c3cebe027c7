/*
 * An error user action with content and an optional title that defaults to null. Both are
 * read-only once constructed.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Alerts
{
    public class UserError : IUserAction
    {
        public string Title { get; private set; }
        public string Content { get; private set; }

        public UserError(string content, string title = null)
        {
            Title = title;
            Content = content;
        }
    }
}
