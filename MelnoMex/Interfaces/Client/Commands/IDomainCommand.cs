namespace MelnoMex.Interfaces.Client.Commands
{
    /// <summary>
    /// A command sent to the domain; Id tells one sending apart from another.
    /// </summary>
    public interface IDomainCommand
    {
        string Id { get; }
    }
}
