/*
 * Keeps one matter's messages, found by message key, and replays message events into them.
 * CreateMessage, UpdateMessage and RemoveMessage change the Messages array and then pass an event
 * to LogChange. ApplyChange picks the Apply overload for an incoming event, and each overload
 * calls one of those same three methods, so a replayed event also goes through LogChange. Pending
 * messages share the same array, stored under a "p"-prefixed key so they stay apart from ordinary
 * keys.
 */
namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    using global::MelnoMex.BelvoVio.Client.App.Matter.Auto;
    using global::MelnoMex.BelvoVio.Client.App.Matter.Events;
    using global::MelnoMex.BelvoVio.Client.App.Matter.Read;
    using global::MelnoMex.BelvoVio.Domain.Client.Matter.Events;
    using global::MelnoMex.BelvoVio.Domain.Events;

    /// <summary>
    /// Data-annotation metadata for this class is taken from IRvdMessages.
    /// </summary>
    [MetadataType(typeof(IRvdMessages))]
    public class RvMessages : RvAggregateRoot
    {
        public string FileNumber { get; private set; }

        public RvMessage[] Messages { get; set; }

        /// <summary>
        /// The parameterless constructor leaves FileNumber null, but Messages still starts empty so
        /// lookups never meet a null array.
        /// </summary>
        public RvMessages()
        {
            Messages = new RvMessage[0];
        }

        public RvMessages(string fileNumber)
        {
            FileNumber = fileNumber;
            Messages = new RvMessage[0];
        }

        /// <summary>
        /// Finds a message by key, or adds one. With keys ["a"], asking for "a" returns that entry,
        /// and asking for "b" makes the array ["a","b"]. Messages is replaced by a new array rather
        /// than changed in place.
        /// </summary>
        public RvMessage GetOrCreateMessage(string messageKey)
        {
            var message = Messages.FirstOrDefault(mt => mt.MessageKey == messageKey);
            if (message != null) return message;

            var mkey = new RvMessage(messageKey);
            Messages = Messages.Union(new[] { mkey }).ToArray();

            return mkey;
        }

        public void CreateMessage(string messageKey , string subject , string message, string userName, string enteredBy, bool isInternal, bool publishedByInternal, DateTime timestamp)
        {            
            // Create and update go through the same get-or-create step, so creating an existing
            // key overwrites that message instead of adding a second one.
            GetOrCreateMessage(messageKey).Update(userName, subject, message, enteredBy, isInternal, publishedByInternal, timestamp);

            LogChange(new MatterMessageAdded(FileNumber, userName, messageKey, subject, message, enteredBy, isInternal, publishedByInternal, timestamp));
        }

        public void UpdateMessage(string messageKey, string subject, string message, string userName, string enteredBy, bool isInternal, bool publishedByInternal, DateTime timestamp)
        {
            GetOrCreateMessage(messageKey).Update(userName, subject, message, enteredBy, isInternal, publishedByInternal, timestamp);

            // The logged update event carries no publishedByInternal value, which is why replaying
            // it passes false.
            LogChange(new MatterMessageUpdated(FileNumber, userName, messageKey, subject, message, enteredBy, isInternal, timestamp));
        }


        /// <summary>
        /// Removes every message with the key. A key that is not found leaves the array as it was,
        /// but the delete event is still logged, with the fileNumber argument rather than
        /// FileNumber.
        /// </summary>
        public void RemoveMessage(string fileNumber, string messageKey)
        {
            Messages = (from mt in Messages where mt.MessageKey != messageKey select mt).ToArray();

            LogChange(new MatterMessageDeletedEvent(fileNumber, messageKey));
        }

        public void Apply(MatterMessageAdded @event)
        {
            // Arguments are passed in the order CreateMessage takes: key, subject, message, user
            // name, so each value lands in the parameter named by its position.
            CreateMessage(@event.MessageKey, @event.Subject, @event.Message, @event.UserName, @event.EnteredBy, @event.IsInternal, @event.PublishedByInternal, @event.Created);
        }

        public void Apply(MatterMessageUpdated @event)
        {
            UpdateMessage(@event.MessageKey, @event.Subject, @event.Message, @event.UserName, @event.EnteredBy, @event.IsInternal, false, @event.LastUpdate);
        }

        public void Apply(PendingMessageAdded @event)
        {
            // Pending messages are stored under the prefixed key, so "7" here and an ordinary "7"
            // are separate entries.
            CreateMessage(FormatAsPendingMessageKey(@event.MessageKey), @event.Subject, @event.Message, @event.UserName, @event.EnteredBy, @event.IsInternal, @event.PublishedByInternal, @event.Created);
        }

        public void Apply(PendingMessageDeletedEvent @event)
        {
            RemoveMessage(@event.FileNumber, FormatAsPendingMessageKey(@event.MessageKey));
        }

        public void Apply(MatterMessageDeletedEvent @event)
        {
            RemoveMessage(@event.FileNumber, @event.MessageKey);
        }

        /// <summary>
        /// Builds the pending key with the "p{0}" template, so "42" becomes "p42"; add and delete
        /// both use it, so they agree on the key.
        /// </summary>
        private static string FormatAsPendingMessageKey(string messageKey)
        {
            return "p{0}".FormatWith(messageKey);
        }

        /// <summary>
        /// Sends a domain event to its typed Apply overload by testing types in order. Each matched
        /// branch returns, and an event of any other type is ignored without an error.
        /// </summary>
        public override void ApplyChange(ITenantDomainEvent @event)
        {
            if (@event is MatterMessageAdded)
            {
                // A PendingMessageAdded also passes the MatterMessageAdded test, so it is routed
                // to the pending handler only and stored under the prefixed key.
                if (@event is PendingMessageAdded)
                {
                    Apply((PendingMessageAdded)@event);
                }
                else
                {
                    Apply((MatterMessageAdded)@event);
                }

                return;
            }

            if (@event is MatterMessageUpdated)
            {
                Apply((MatterMessageUpdated)@event);
                return;
            }

            // This test comes before the plain delete test so that, if a pending delete also
            // matched that type, it would still be removed under its prefixed key.
            if (@event is PendingMessageDeletedEvent)
            {
                Apply((PendingMessageDeletedEvent)@event);
                return;
            }

            if (@event is MatterMessageDeletedEvent)
            {
                Apply((MatterMessageDeletedEvent)@event);
                return;
            }
        }
    }
}
