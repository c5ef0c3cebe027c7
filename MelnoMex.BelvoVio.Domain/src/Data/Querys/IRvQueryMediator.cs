namespace MelnoMex.BelvoVio.Domain.Data.Querys
{
    /// <summary>
    /// Hands domain queries to their IDomainQueryHandler.
    /// </summary>
    public interface IRvQueryMediator
    {
    }
}
