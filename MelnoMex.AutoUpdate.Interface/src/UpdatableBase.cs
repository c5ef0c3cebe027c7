/*
 * Base IUpdateble where subclasses supply Start and Stop, while logging, restart requests and
 * directory lookup go to whatever handlers or provider the host attaches.
 */
namespace MelnoMex.AutoUpdate.Interface
{
    public abstract class UpdatableBase : AppBase, IUpdateble
    {
        public abstract void Start();
        public abstract void Stop();
        public event AppEvent LogEvent;
        public event AppEvent RestartEvent;
        
        protected void LogMessage(string message)
        {
            // If there is no subscriber, the message is dropped.
            if (LogEvent != null)
                LogEvent(message);
        }

        public virtual void Restart(string version = null)
        {
            // Only raises the event, and a null version is passed to handlers unchanged.
            if (RestartEvent != null)
                RestartEvent(version);
        }

        public virtual void Install()
        {
        }

        private AppEventWithResponse _getDirectoryForVersion;
        public virtual void SetDirectoryVersionProvider(AppEventWithResponse directoryProvider)
        {
            _getDirectoryForVersion = directoryProvider;
        }

        public virtual string GetDirectoryForVersion(string version)
        {
            // Until SetDirectoryVersionProvider is called, every lookup returns null.
            if(_getDirectoryForVersion==null)
                return null;
            return _getDirectoryForVersion(version);
        }
    }
}
