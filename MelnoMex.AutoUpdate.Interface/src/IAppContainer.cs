/*
 * Loads an updatable app from a config, exposes it, and signals its recovery.
 */
namespace MelnoMex.AutoUpdate.Interface
{
    using System;

    public interface IAppContainer : IDisposable
    {
        IUpdateble HostedApp { get; }
        IUpdateble Load(IAppConfig config);

        event EventHandler AppRecovered;
    }
}
