using System;

namespace MelnoMex.BelvoVio.Domain.Data.Querys
{
    /// <summary>
    /// Answers one type of domain query.
    /// </summary>
    public interface IDomainQueryHandler<TQuery, TResult> where TQuery : TenantQry<TResult>
    {
        IObservable<TResult> Handle(TQuery query);
    }
}
