/*
 * Opens an external app or a URI, returning an observable nullable time span.
 */
using System;

namespace BelvoVio.Features.Apps
{
    public interface IOpenApps
    {
        IObservable<TimeSpan?> Open(ExternalApp App);
        IObservable<TimeSpan?> Open(Uri App, string name);
    }
}
