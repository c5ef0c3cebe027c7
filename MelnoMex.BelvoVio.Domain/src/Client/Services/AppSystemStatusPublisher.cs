/*
 * Status publisher that holds system status events back until the user is authenticated. Published
 * statuses go into a subject, are paired with the latest authentication value and reach the base
 * publisher only while that value is true. Each true authentication value also publishes a
 * reconnect-and-log remote command event.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    using System;
    using System.Reactive.Linq;

    using MelnoMex.Common.Client.Logging;
    using MelnoMex.Core.Interfaces.Events;
    using MelnoMex.Core.Interfaces.Exceptions;
    using MelnoMex.Interfaces.Client;
    using MelnoMex.Interfaces.Client.Events;
    using MelnoMex.Interfaces.Client.Logging;
    using MelnoMex.Interfaces.Client.Services;
    using MelnoMex.BelvoVio.Domain.Http;

    public class AppSystemStatusPublisher : SystemStatusPublisher
    {
        readonly System.Reactive.Subjects.Subject<SystemStatusEvent> _statusQueue = new System.Reactive.Subjects.Subject<SystemStatusEvent>();

        public AppSystemStatusPublisher(IEventManager<IEvent> eventManager, ISupportService supportService, IUserAuthenticationService authService)
            : base(eventManager, supportService)
        {
            // While unauthenticated, only the newest status is kept, and it is sent again whenever
            // authentication reports true. Calling base.PublishStatus directly avoids looping back
            // through the override into the subject.
            _statusQueue.CombineLatest(authService.IsAuthenticated, (s, auth) => new { Status = s, Auth = auth }).Where(w => w.Auth).Select(s => s.Status)
                .Subscribe(this, status => base.PublishStatus(status))
                .DisposedBy(this);


            authService.IsAuthenticated.Where(goodToGo => goodToGo).Subscribe(_ =>
            {
                eventManager.Publish(new RemoteCommandEvent() { Action = SystemCommand.ReconnectAndLog });
            });
        }
        public override void PublishStatus(SystemStatusEvent status)
        {
            _statusQueue.OnNext(status);
        }
    }
}
