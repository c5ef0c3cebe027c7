using System;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Commands;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Data.Querys;

namespace MelnoMex.BelvoVio.Domain.Commanding
{
    /// <summary>
    /// Sends commands and queries to the firm's command service: tenant ones as the signed-in
    /// user, anonymous ones without signing in.
    /// </summary>
    public interface ICommandService
    {
        IObservable<T> Run<T>(TenantQry<T> query);

        IObservable<DomainCommandResult<T>> Run<T>(TenantCmd<T> cmd);

        IObservable<DomainCommandResult<T>> Run<T>(AnonymousCmd<T> cmd);

        IObservable<CommandResult> Run(IServiceCommand cmd);

        IObservable<T> Run<T>(AnonymousQry<T> cmd);
    }
}
