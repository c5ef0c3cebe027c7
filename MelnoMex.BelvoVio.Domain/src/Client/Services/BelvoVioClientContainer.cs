using System;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using Autofac;
using Autofac.Core;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Interfaces.Client.IoC;
using MelnoMex.Interfaces.Client.Logging;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// The client's container, built from the modules it is given. It is also the app's
    /// IApplicationContainer (registered in itself): it reports as the app, hands out the HTTP
    /// errors reported anywhere in the app, and lets a logger follow every message. Once built,
    /// it runs each IContainerPostBuildService.
    /// </summary>
    public class BelvoVioClientContainer : ReportsStatus, IApplicationContainer
    {
        public IContainer Container { get; private set; }

        public BelvoVioClientContainer(params IModule[] modules)
        {
            var cb = new ContainerBuilder();
            cb.RegisterInstance(this).As<IApplicationContainer>().ExternallyOwned();
            foreach (var module in modules) cb.RegisterModule(module);
            Container = cb.Build();
            foreach (var service in Container.Resolve<System.Collections.Generic.IEnumerable<IContainerPostBuildService>>()) service.Run(this, Container);
        }

        /// <summary>
        /// The app's event bus.
        /// </summary>
        public IEventManager<IEvent> GetEventManager()
        {
            return Container.Resolve<IEventManager<IEvent>>();
        }

        public IObservable<Exception> GetHttpErrors()
        {
            return ReportsStatusLogging.Errors.Select(e => e.Message).OfType<HttpRequestException>();
        }

        public IDisposable SubscribeAll(Action<LogMessage<string>> information, Action<LogMessage<Exception>> errors)
        {
            var all = new System.Reactive.Disposables.CompositeDisposable();
            all.Add(Information.Merge(ReportsStatusLogging.Log.Information).Subscribe(information));
            all.Add(ReportsStatusLogging.Errors.Subscribe(errors));
            return all;
        }
    }
}
