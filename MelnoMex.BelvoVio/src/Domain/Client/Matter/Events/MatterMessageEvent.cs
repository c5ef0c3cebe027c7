/*
 * Base event for a matter message, keyed by MessageKey. Every constructor passes null as the
 * base's first argument and the file number as its second. Shorter constructors leave out the user
 * name and the flags, which then stay false.
 */
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterMessageEvent : MatterUserDomainEvent, IKeyedEvent
    {
        public string Key
        {
            get { return MessageKey; }
        }

        public string MessageKey { get; private set; }

        public bool IsInternal { get; private set; }

        public bool PublishedByInternal { get; private set; }

        public MatterMessageEvent()
            : base(null, null, null)
        {
            // empty for serialisation
        }

        /// <summary>
        /// This form passes no user name and leaves IsInternal and PublishedByInternal false.
        /// </summary>
        public MatterMessageEvent(string fileNumber, string messageKey)
            : base(null, fileNumber, null)
        {
            MessageKey = messageKey;
        }

        /// <summary>
        /// PublishedByInternal stays false with this form.
        /// </summary>
        public MatterMessageEvent(string fileNumber, string userName, string messageKey, bool isInternal)
            : base(null, fileNumber, userName)
        {
            IsInternal = isInternal;
            MessageKey = messageKey;
        }

        /// <summary>
        /// The only form that sets all three values: key, IsInternal and PublishedByInternal.
        /// </summary>
        public MatterMessageEvent(string fileNumber, string userName, string messageKey, bool isInternal, bool publishedByInternal)
            : base(null, fileNumber, userName)
        {
            IsInternal = isInternal;
            PublishedByInternal = publishedByInternal;
            MessageKey = messageKey;
        }
    }
}
