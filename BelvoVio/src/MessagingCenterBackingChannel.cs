/*
 * Local event channel that also carries events arriving through Xamarin.Forms MessagingCenter.
 * Each subscription to the deferred stream from Setup receives the base channel's events, plus any
 * message sent with sender type Bridge, the name WrappedMsg and a JSON string such as Wrap
 * produces. Disposing the subscription ends both sources.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

using Bridge = BelvoVio.MessagingCenterBackingChannel.Bridge;

using Newtonsoft.Json;

using Xamarin.Forms;

using MelnoMex.Core;

using MelnoMex.Common;
using MelnoMex.Common.Client.Events;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Common.Client.Reactions;
using MelnoMex.Common.Client.Reactive;

using MelnoMex.Interfaces;
using MelnoMex.Interfaces.Client.Events;

using MelnoMex.Common.Client.Extensions.System;

namespace BelvoVio
{
    public class MessagingCenterBackingChannel : LocalBackingChannel<IEvent>
    {
        #region Base Class Overrides

        public override IObservable<IEvent> Setup(IDeliveryScheme<IEvent> postman)
        {
            return RrObservable
                .DfrCreate<IEvent>(o =>
                    {
                        var subscription = base.Setup(postman)
                            .Subscribe(o);

                        // Bridge.Instance is the subscriber key, so every subscription shares it.
                        MessagingCenter.Subscribe<Bridge, string>(Bridge.Instance, Bridge.WrappedMsg, (sender, objAsJson) =>
                            {
                                var msg = objAsJson.FromJson<Bridge.MsgWrapper>();
                                // JSON that deserializes to null is dropped rather than forwarded.
                                if (msg != null)
                                {
                                    o.OnNext(msg.Msg);
                                }
                            });

                        var localClose = new DisposableAction(() =>
                            {
                                // Unsubscribe matches on Bridge.Instance and the message name, so
                                // it removes the callbacks of every open subscription, not just
                                // this one, before completing this observer.
                                MessagingCenter.Unsubscribe<Bridge, string>(Bridge.Instance, Bridge.WrappedMsg);

                                o.OnCompleted();
                            });

                        return new CompositeDisposable(subscription, localClose);
                    });
        }
        #endregion
        public class Bridge
        {
            public static Bridge Instance
            {
                get
                {
                    // The instance is created on first read and reused afterwards.
                    return _instance ?? (_instance = new Bridge());
                }
            }
            static Bridge _instance;

            public static string WrappedMsg = "Bridge";

            public static string Wrap(IEvent @event)
            {
                return new MsgWrapper(@event).ToJson();
            }


            public class MsgWrapper
            {
                /// <summary>
                /// Writes the concrete event type into the JSON, so deserialization can rebuild the
                /// right IEvent class rather than failing on the interface.
                /// </summary>
                [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
                public IEvent Msg
                {
                    get;
                    private set;
                }

                public MsgWrapper(IEvent toWrap)
                {
                    Msg = toWrap;
                }
            }
        }


        #region Constructors

        public MessagingCenterBackingChannel()
            : base(null)
        {

        }
        #endregion
    }
}
