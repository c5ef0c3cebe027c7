using System;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Core.Interfaces.Events;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Interfaces.Client.Services;

namespace MelnoMex.Core.Interfaces.Exceptions
{
    /// <summary>
    /// Publishes the app's status: on the app's event stream and to the support service. A
    /// failure to reach support is reported as an error, not thrown.
    /// </summary>
    public class SystemStatusPublisher : ReportsStatus
    {
        private readonly IEventManager<IEvent> _eventManager;
        private readonly ISupportService _supportService;

        public SystemStatusPublisher(IEventManager<IEvent> eventManager, ISupportService supportService)
        {
            _eventManager = eventManager;
            _supportService = supportService;
        }

        public virtual void PublishStatus(SystemStatusEvent status)
        {
            _eventManager.Publish(status);
            OnDispose(_supportService.SendStatus(status).Subscribe(_ => { }, OnError));
        }
    }
}
