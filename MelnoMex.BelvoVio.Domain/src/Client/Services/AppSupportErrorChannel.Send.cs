using System;
using MelnoMex.Interfaces.Client.Logging;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// Sending: while the user is signed in an error goes straight to support, its reporter
    /// naming the device when it has none; otherwise it waits in the offline list until the next
    /// sign-in (see the constructor). An error support cannot take is dropped.
    /// </summary>
    public partial class AppSupportErrorChannel
    {
        public void Send(ErrorReport report)
        {
            if (!_authService.IsAuthenticated.Value())
            {
                _offlineErrors.Add(report);
                return;
            }

            if (report.Reporter == null) report.Reporter = "{0} {1} ({2})".FormatWith(_device.GetOS(), _device.GetVersion(), _device.GetConnection());
            OnDispose(_supportService.SendError(report).Subscribe(_ => { }, _ => { }));
        }
    }
}
