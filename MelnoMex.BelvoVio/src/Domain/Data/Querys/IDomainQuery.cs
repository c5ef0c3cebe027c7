namespace MelnoMex.BelvoVio.Domain.Data.Querys
{
    /// <summary>
    /// A query sent to the domain; Id tells one sending apart from another.
    /// </summary>
    public interface IDomainQuery
    {
        string Id { get; }
    }
}
