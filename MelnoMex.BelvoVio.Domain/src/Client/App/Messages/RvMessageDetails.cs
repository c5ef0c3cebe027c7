using System;
using System.Linq;
using System.Reactive.Subjects;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Read;

namespace MelnoMex.BelvoVio.Domain.Client.App.Messages
{
    /// <summary>
    /// The messages of matters (by file number) and of parties (by NamekeyForMessage of the name
    /// key, so the two never share a key), over the client's message state.
    /// </summary>
    public class RvMessageDetails : RvFeatureWithEstimate
    {
        private readonly global::MelnoMex.BelvoVio.Client.App.Messages _messages;
        private readonly Subject<string> _messagesChanged = new Subject<string>();

        public RvMessageDetails(global::MelnoMex.BelvoVio.Client.App.Messages messages)
        {
            _messages = messages;
        }

        /// <summary>
        /// The key a party's messages are kept under, e.g. "N42" gives "name:N42".
        /// </summary>
        public string NamekeyForMessage(string nameKey)
        {
            return "name:{0}".FormatWith(nameKey);
        }

        public RvMessages GetByKey(string key)
        {
            return _messages.ByFileNumber.ContainsKey(key) ? _messages.ByFileNumber[key] : null;
        }

        /// <summary>
        /// Replaces whatever was kept under the messages' file number.
        /// </summary>
        public void AddMessages(RvMessages messages)
        {
            _messages.ByFileNumber[messages.FileNumber] = messages;
            _messagesChanged.OnNext(messages.FileNumber);
        }

        /// <summary>
        /// Appends one message under the key, starting the list when there is none.
        /// </summary>
        public void AddMessage(string key, RvMessage message)
        {
            var existing = GetByKey(key) ?? new RvMessages(key);
            existing.Messages = existing.Messages.Concat(new[] { message }).ToArray();
            AddMessages(existing);
        }

        public IObservable<RvMessages> MessagesSubscription(string key)
        {
            var sub = new Subject<RvMessages>();
            _messagesChanged.Subscribe(s =>
            {
                if (s == key) sub.OnNext(GetByKey(key));
            });
            return sub;
        }
    }
}
