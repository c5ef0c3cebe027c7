/*
 * Subtype of MatterMessageAdded that passes every constructor argument through unchanged and adds
 * no data, so only its type marks a message as pending.
 */
using System;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class PendingMessageAdded : MatterMessageAdded
    {
        public PendingMessageAdded()
        {
        }

        public PendingMessageAdded(string fileNumber, string userName, string messageKey, string subject, string message, string enteredBy, bool isInternal, bool publishedByInternal, DateTime created) : base(fileNumber, userName, messageKey, subject, message, enteredBy, isInternal, publishedByInternal, created)
        {
        }
    }
}
