/*
 * Console contract for connecting to a web-services URL, sending text commands and observing log
 * messages.
 */
using System;

namespace MelnoMex.BelvoVio.Domain.Tenant
{
    public interface IAppConsole
    {
		IObservable<bool> Connect(string belvovioWebServicesUrl = null);
		void SendCommand(string command);
		IObservable<string> LogMessages { get; }
    }
}
