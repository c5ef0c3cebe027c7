/*
 * Holds host-side callbacks: log and reset messages go to optional handlers, and version strings
 * map to folders under BaseDir.
 */
namespace MelnoMex.AutoUpdate.Interface
{
    using System;
    using System.IO;

    [Serializable]
    public class AppEvents : AppBase
    {
        public event AppEvent LogWrapper;
        public event AppEvent ResetWrapper;
        public string BaseDir;
        public AppEventWithResponse VersionProvider;
        public AppEvents()
        {
            // The default provider is bound to this instance, so BaseDir is read each time it is
            // called.
            VersionProvider = GetDirectoryForVersion;
        }
        public string GetDirectoryForVersion(string version)
        {
            // BaseDir must be set first, because a null BaseDir makes Path.Combine throw; for
            // example, "C:\app" with version "1.2" gives "C:\app\1.2".
            return Path.Combine(BaseDir, version);
        }

        public void Reset(string message)
        {
            if (ResetWrapper!=null)
                ResetWrapper(message);
        }

        public void Log(string message)
        {
            if (LogWrapper!=null)
                LogWrapper(message);
        }

    }
}
