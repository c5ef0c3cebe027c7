namespace MelnoMex.Interfaces.Client.Events
{
    /// <summary>
    /// Makes an event object from its type name and JSON, for the event types the app knows.
    /// </summary>
    public interface ICreateEvents
    {
        /// <summary>
        /// Null when no known event type has that name (full or short).
        /// </summary>
        IEvent Create(string typeName, string json);
    }
}
