using System;
using System.Reactive;
using MelnoMex.Core.Interfaces.Events;
using MelnoMex.Interfaces.Client.Logging;

namespace MelnoMex.Interfaces.Client.Services
{
    /// <summary>
    /// The support service: it receives the app's errors and status reports.
    /// </summary>
    public interface ISupportService
    {
        IObservable<Unit> SendError(ErrorReport report);

        IObservable<Unit> SendStatus(SystemStatusEvent status);
    }
}
