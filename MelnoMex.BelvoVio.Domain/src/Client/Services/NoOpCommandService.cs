/*
 * Answers commands and queries without running them. Tenant queries complete empty, domain
 * commands yield a newly constructed result object with no events, service commands report
 * success, and anonymous queries throw NotImplementedException.
 */
using System;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Commands;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Commanding;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Data.Querys;
using MelnoMex.Common.Client.Configuration;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Extensions;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public class NoOpCommandService : ICommandService
    {
        public static NoOpCommandService Instance = Instance ?? new NoOpCommandService();

        /// <summary>
        /// A public per-instance provider that nothing in this class reads.
        /// </summary>
        public IConfigurationProvider ConfigurationProvider = new InMemoryConfigurationProvider();

        public IObservable<T> Run<T>(TenantQry<T> query)
        {
            return Observable.Empty<T>();
        }

        public IObservable<DomainCommandResult<T>> Run<T>(TenantCmd<T> cmd)
        {
            // Reflection takes the first implemented interface whose full name contains the open
            // IDomainCommand<> name and builds its first generic argument; for example, a command
            // implementing IDomainCommand<Foo> yields new Foo(). If no interface matches, the
            // lookup returns null and a NullReferenceException follows; a type without a public
            // parameterless constructor throws MissingMethodException.
            return new DomainCommandResult<T>((T) Activator.CreateInstance((cmd.GetType().GetInterfaces().FirstOrDefault(w => w.FullName.Contains(typeof (IDomainCommand<>).FullName))).GenericTypeArguments[0]), new IEvent[] { }).ToObservable();
        }

        public IObservable<DomainCommandResult<T>> Run<T>(AnonymousCmd<T> cmd)
        {
            // Uses the same reflection as the tenant overload.
            return new DomainCommandResult<T>((T)Activator.CreateInstance((cmd.GetType().GetInterfaces().FirstOrDefault(w => w.FullName.Contains(typeof(IDomainCommand<>).FullName))).GenericTypeArguments[0]), new IEvent[] { }).ToObservable();
        }

        public IObservable<CommandResult> Run(IServiceCommand cmd)
        {
            return CommandResult.Success().AsResultOf(cmd).ToObservable();
        }

        public IObservable<T> Run<T>(AnonymousQry<T> cmd)
        {
            throw new NotImplementedException();
        }
    }
}
