using System;

namespace MelnoMex.Core
{
    /// <summary>
    /// Runs an action when disposed, once only.
    /// </summary>
    public class DisposableAction : IDisposable
    {
        private Action _onDispose;

        public DisposableAction(Action onDispose)
        {
            _onDispose = onDispose;
        }

        public void Dispose()
        {
            var action = _onDispose;
            _onDispose = null;
            action?.Invoke();
        }
    }
}
