namespace MelnoMex.BelvoVio.Domain.Data.Querys
{
    /// <summary>
    /// A domain query whose answer is a TResult.
    /// </summary>
    public interface IDomainQuery<TResult> : IDomainQuery
    {
    }
}
