/*
 * Event for a message added to a matter, carrying its subject, body, author and creation time. The
 * message key and both internal flags are kept by MatterMessageEvent.
 */
using System;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterMessageAdded : MatterMessageEvent
    {
        public string Subject { get; private set; }
        public string EnteredBy { get; private set; }
        public string Message { get; private set; }
        public DateTime Created { get; private set; }

        /// <summary>
        /// Leaves Created at DateTime.MinValue and the text fields null.
        /// </summary>
        public MatterMessageAdded()
        {
            // empty for serialisation
        }

        /// <summary>
        /// The key and the flags go to the base, while the text fields and the creation time are
        /// stored here.
        /// </summary>
        public MatterMessageAdded(string fileNumber, string userName, string messageKey, string subject, string message, string enteredBy, bool isInternal, bool publishedByInternal, DateTime created)
            : base(fileNumber, userName, messageKey, isInternal, publishedByInternal)
        {
            Subject = subject;
            EnteredBy = enteredBy;
            Message = message;
            Created = created;
        }
    }
}
