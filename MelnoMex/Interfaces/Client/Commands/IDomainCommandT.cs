namespace MelnoMex.Interfaces.Client.Commands
{
    /// <summary>
    /// A domain command whose result is a T.
    /// </summary>
    public interface IDomainCommand<T> : IDomainCommand
    {
    }
}
