namespace MelnoMex.BelvoVio.Domain.Data.Commands
{
    /// <summary>
    /// A message that must name the user it runs for before it is handled.
    /// </summary>
    public interface IRequireUserContext
    {
        string UserName { get; }

        bool HasUserSpecified();

        void ForUser(string userName);
    }
}
