/*
 * Sets the schedulers that reactions run on, and registers the client's core services in Autofac.
 * These cover the event manager and backing channels, JSON conversion and serialisation, the
 * events client, route info, tenant configuration, centralised configuration and the security
 * mode. Most of them are SingleInstance, so the container shares one instance of each.
 */
using Autofac;
using Newtonsoft.Json;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Common.Client.Events;
using MelnoMex.Common.Client.IoC;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions;
using MelnoMex.Common.Client.Serialisation;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public class BelvoVioClientCoreDependencies : Module
    {
        protected override void Load( ContainerBuilder cb )
        {
            
            // These are static properties, so they apply to every user of RxnExtensions in the
            // process. Each call to Load sets them again.
            RxnExtensions.OnReactionScheduler=RxRvApp.BackgroundScheduler;
            RxnExtensions.UIScheduler=RxRvApp.UIScheduler;

            // Nested modules are loaded as part of this module's Load.
            cb.RegisterModule( new ReactionsAndBelvoVioServicesModule() );

            cb
                    .RegisterType<EventManager<IEvent>>()
                    .AsSelf()
                    .AsImplementedInterfaces()
                    .SingleInstance();

            // Open generic registration: asking for IEventBackingChannel<T> gives
            // LocalBackingChannel<T>, with one shared instance for each T.
            cb
                    .RegisterGeneric(typeof(LocalBackingChannel<>))
                    .As(typeof(IEventBackingChannel<>))
                    .SingleInstance();

            // This is not SingleInstance, so each resolution creates a new converter. Registering
            // it as JsonConverter puts it among the JsonConverter services that the container
            // resolves.
            cb.RegisterType<SystemCommandCreationConverter>()
                    .AsSelf()
                    .As<JsonConverter>();

            cb
                    .RegisterType<EventFactory>()
                    .AsSelf()
                    .AsImplementedInterfaces()
                    .SingleInstance();

            // Registered only by its interfaces, so the concrete EventsServiceClient type cannot
            // be resolved directly.
            cb
                    .RegisterType<EventsServiceClient>()
                    .AsImplementedInterfaces()
                    .SingleInstance();

            cb.RegisterModule<AppSupportServiceModule>();

            cb.RegisterType<LocalRouteInfo>()
                    .AsImplementedInterfaces()
                    .SingleInstance();

            cb.RegisterType<JsonSerialisationService>()
                    .AsImplementedInterfaces()
                    .SingleInstance();

            cb
                    .RegisterType( typeof( TenantConfigurationServiceClient ) )
                    .AsSelf()
                    .AsImplementedInterfaces()
                    .SingleInstance();

            cb.RegisterType<ActiveCentralisedConfiguration>()
                    .AsImplementedInterfaces()
                    .SingleInstance();

            cb
                    .RegisterType<ActiveSecurityMode>()
                    .AsImplementedInterfaces()
                    .SingleInstance();

            base.Load( cb );
        }
    }
}
