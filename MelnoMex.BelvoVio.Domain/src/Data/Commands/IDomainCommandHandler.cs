using System;
using MelnoMex.BelvoVio.Client.Commands;

namespace MelnoMex.BelvoVio.Domain.Data.Commands
{
    /// <summary>
    /// Carries out one type of domain command.
    /// </summary>
    public interface IDomainCommandHandler<TCmd, TResult> where TCmd : TenantCmd<TResult>
    {
        IObservable<DomainCommandResult<TResult>> Handle(TCmd cmd);
    }
}
