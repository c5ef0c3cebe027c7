/*
 * Turns OS lifecycle callbacks into app events. Resuming first signals the shared watch
 * subscription and then publishes AppResumed. Backgrounding publishes AppBackgrounded. The publish
 * delegate is supplied later through ConfigurePublishFunc, not the constructor.
 */
using System;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Composition
{
    public class EventPublishingOsBridge : IAppToOsBridge, IEventPublisher<IEvent>
    {
        Action<IEvent> _publish;

        public void ConfigurePublishFunc(Action<IEvent> eventFunc)
        {
            _publish = eventFunc;
        }

        /// <summary>
        /// ConfigurePublishFunc must have been called first, since _publish is invoked without a
        /// check.
        /// </summary>
        public void OnResume()
        {
            AppConst.WatchSubscription.OnNext(true);
            _publish(new AppResumed());
        }

        public void OnBackground()
        {
            _publish(new AppBackgrounded());
        }

        public class AppResumed : IEvent{}
        public class AppBackgrounded : IEvent { }
    }
}
