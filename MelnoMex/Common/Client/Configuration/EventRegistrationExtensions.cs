using Autofac;
using MelnoMex.Common.Client.Events;

namespace MelnoMex.Common.Client.Configuration
{
    /// <summary>
    /// Container registrations for events.
    /// </summary>
    public static class EventRegistrationExtensions
    {
        /// <summary>
        /// Makes the events of T's assembly known to the EventFactory.
        /// </summary>
        public static void RegisterEvents<T>(this ContainerBuilder cb)
        {
            cb.RegisterInstance(new EventAssembly(typeof(T).Assembly));
        }
    }
}
