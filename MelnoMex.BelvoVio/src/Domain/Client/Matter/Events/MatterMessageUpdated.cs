/*
 * Event for an edit to a matter message: its new subject, body, author and LastUpdate time. The
 * key and internal flags come from MatterMessageEvent, and it implements IUpdatedEvent.
 */
using System;
using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterMessageUpdated : MatterMessageEvent, IUpdatedEvent
    {
        public string Subject { get; private set; }
        public string EnteredBy { get; private set; }
        public string Message { get; private set; }
        /// <summary>
        /// Unlike the other properties, this has a public setter, so it can be assigned directly as
        /// well as through MarkLastUpdateAs.
        /// </summary>
        public DateTime LastUpdate { get; set; }

        public void MarkLastUpdateAs(DateTime lastUpdate)
        {
            LastUpdate = lastUpdate;
        }

        /// <summary>
        /// Leaves LastUpdate at DateTime.MinValue.
        /// </summary>
        public MatterMessageUpdated()
        {
            // empty for serialisation
        }

        /// <summary>
        /// This form always passes false for PublishedByInternal.
        /// </summary>
        public MatterMessageUpdated(string fileNumber, string userName, string messageKey, string subject, string message, string enteredBy, bool isInternal, DateTime updateTime)
            : base(fileNumber, userName, messageKey, isInternal, false)
        {
            Subject = subject;
            EnteredBy = enteredBy;
            Message = message;
            LastUpdate = updateTime;
        }

        /// <summary>
        /// Same as the form above, except that PublishedByInternal comes from the caller.
        /// </summary>
        public MatterMessageUpdated(string fileNumber, string userName, string messageKey, string subject, string message, string enteredBy, bool isInternal, bool publishedByInternal, DateTime updateTime)
            : base(fileNumber, userName, messageKey, isInternal, publishedByInternal)
        {
            Subject = subject;
            EnteredBy = enteredBy;
            Message = message;
            LastUpdate = updateTime;
        }
    }
}
