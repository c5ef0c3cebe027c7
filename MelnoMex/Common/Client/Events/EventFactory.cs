/*
 * The constructor scans every type once into an array of concrete IEvent classes; Create looks a
 * name up there and has Json.NET deserialise into that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MelnoMex.Interfaces.Client.Commands;
using MelnoMex.Interfaces.Client.Events;
using Newtonsoft.Json;

namespace MelnoMex.Common.Client.Events
{
    /// <summary>
    /// Recreates events by type name from the registered event assemblies (this framework's own
    /// always included).
    /// </summary>
    public class EventFactory : ICreateEvents, IServiceCommandFactory
    {
        private readonly Type[] _eventTypes;

        public EventFactory(IEnumerable<EventAssembly> assemblies)
        {
            _eventTypes = assemblies.Select(a => a.Assembly)
                .Concat(new[] { typeof(EventFactory).GetTypeInfo().Assembly })
                .Distinct()
                .SelectMany(a => a.GetTypes())
                .Where(t => typeof(IEvent).IsAssignableFrom(t) && !t.GetTypeInfo().IsAbstract && !t.GetTypeInfo().IsInterface)
                .ToArray();
        }

        public IEvent Create(string typeName, string json)
        {
            // A full name wins. A short name takes the first match in scan order, so same-named
            // events in different namespaces resolve to the earliest one. An unknown name gives
            // null, and null JSON is read as an empty object.
            var type = _eventTypes.FirstOrDefault(t => t.FullName == typeName) ?? _eventTypes.FirstOrDefault(t => t.Name == typeName);
            return type == null ? null : (IEvent)JsonConvert.DeserializeObject(json ?? "{}", type);
        }
    }
}
