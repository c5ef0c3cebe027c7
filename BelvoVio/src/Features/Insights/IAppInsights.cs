/*
 * Checks for app updates and hands the caller back an IDisposable.
 */
using System;

namespace BelvoVio.Features.Insights
{
    public interface IAppInsights
    {
        IDisposable CheckForUpdates();
    }
}
