using System.Reflection;

namespace MelnoMex.Common.Client.Events
{
    /// <summary>
    /// An assembly whose event types the app can recreate by name (see RegisterEvents).
    /// </summary>
    public class EventAssembly
    {
        public Assembly Assembly { get; private set; }

        public EventAssembly(Assembly assembly)
        {
            Assembly = assembly;
        }
    }
}
