/*
 * Publishes a SystemStatusEvent through the publisher on a timer whose period is
 * SupportServicesHeartbeat, for as long as the service lives. When EnableSupportHeartbeat is
 * false, no timer starts and the empty disposable is kept, so Dispose behaves the same either way.
 * The optional system info supplies name and version. Without it, both are null.
 */
using System;
using System.Reactive.Linq;
using MelnoMex.Core.Interfaces.Events;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.BelvoVio.Domain.Client.Services;

namespace MelnoMex.BelvoVio.Domain.Client.Core.Service
{
    /// <summary>
    /// Sends the app's status to support at every heartbeat (SupportServicesHeartbeat) when the
    /// configuration enables it (EnableSupportHeartbeat).
    /// </summary>
    public class SystemStatusService : IDisposable
    {
        private readonly IDisposable _heartbeat;

        public SystemStatusService(AppSystemStatusPublisher publisher, IBelvoVioConfiguration configuration, IMelnoMexSystemInfo systemInfo = null)
        {
            if (!configuration.EnableSupportHeartbeat)
            {
                _heartbeat = System.Reactive.Disposables.Disposable.Empty;
                return;
            }

            // Observable.Interval waits one full period before its first tick. The first status
            // therefore goes out one heartbeat after construction, not at startup.
            _heartbeat = Observable.Interval(configuration.SupportServicesHeartbeat)
                .Subscribe(_ => publisher.PublishStatus(new SystemStatusEvent
                {
                    SystemName = systemInfo == null ? null : systemInfo.Name,
                    Version = systemInfo == null ? null : systemInfo.Version
                }));
        }

        public void Dispose()
        {
            // Disposing ends the interval subscription, which stops any further publishes.
            _heartbeat.Dispose();
        }
    }
}
