namespace MelnoMex.BelvoVio.Domain.Data.Commands
{
    /// <summary>
    /// Hands domain commands to their IDomainCommandHandler.
    /// </summary>
    public interface IRvCommandMediator
    {
    }
}
