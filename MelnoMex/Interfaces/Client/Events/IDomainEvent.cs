namespace MelnoMex.Interfaces.Client.Events
{
    /// <summary>
    /// An event that records a change in the domain (as opposed to a UI or system event).
    /// </summary>
    public interface IDomainEvent : IEvent
    {
    }
}
