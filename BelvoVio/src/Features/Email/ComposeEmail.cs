/*
 * An event that carries recipients, a subject and a body for an email. Each is read-only after
 * construction, and the parameterless constructor leaves all of them null.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Email
{
    public class ComposeEmail : IEvent
    {
        public string[] To { get; private set; }
        public string Subject { get; private set; }
        public string Body { get; private set; }

        public ComposeEmail() { }

        public ComposeEmail(string[] to, string subject, string body)
        {
            To = to;
            Subject = subject;
            Body = body;
        }
    }
}
