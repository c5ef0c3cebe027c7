/*
 * Lifecycle contract for an updatable app, with directory lookup delegated to a provider and
 * restart and log requests raised as events.
 */
namespace MelnoMex.AutoUpdate.Interface
{
    using System;

     
    public interface IUpdateble : IDisposable
    {
        void Start();
        void Stop();
        void Install();
        void Restart(string version = null);
        void SetDirectoryVersionProvider(AppEventWithResponse directoryProvider);
        string GetDirectoryForVersion(string version);
        event AppEvent RestartEvent;
        event AppEvent LogEvent;
    }
}
