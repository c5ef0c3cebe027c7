namespace MelnoMex.AutoUpdate.Interface
{
    using System;

    /// <summary>
    /// The base of the objects that a host hands across the boundary of the app it loads:
    /// they are called by reference, so their events reach the host's handlers.
    /// </summary>
    [Serializable]
    public abstract class AppBase : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Releases nothing unless a subclass overrides it.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
