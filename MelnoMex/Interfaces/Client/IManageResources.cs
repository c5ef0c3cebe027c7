using System;

namespace MelnoMex.Interfaces.Client
{
    /// <summary>
    /// Owns disposables handed to it and disposes them when it is itself disposed.
    /// </summary>
    public interface IManageResources
    {
        void OnDispose(IDisposable me);
    }
}
