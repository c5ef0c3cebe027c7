using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Autofac;
using Autofac.Core;
using Autofac.Core.Registration;
using Autofac.Core.Resolving;
using Autofac.Core.Resolving.Pipeline;
using MelnoMex.Common.Client.Events;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.Common.Client.Reactions
{
    /// <summary>
    /// Joins the container's components to the event manager (registered elsewhere as
    /// IEventManager&lt;IEvent&gt;), whenever and however each one is resolved:
    /// an IEventPublisher&lt;IEvent&gt; gets the manager's Publish, an
    /// IEventSubscriber&lt;IEvent&gt; gets its event stream, and an IEventProcessor&lt;X&gt; is
    /// sent every published X. Once the container is built, every registered processor is
    /// resolved, so each is listening before the first event; one that cannot be made is
    /// reported, not fatal.
    /// </summary>
    public class ReactionsModule : Module
    {
        private readonly ConditionalWeakTable<object, object> _connected = new ConditionalWeakTable<object, object>();

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterBuildCallback(scope =>
            {
                var processors = scope.ComponentRegistry.Registrations
                    .Where(r => r.Services.OfType<IServiceWithType>().Any(s => IsProcessor(s.ServiceType)))
                    .ToArray();

                foreach (var registration in processors)
                {
                    var service = registration.Services.OfType<IServiceWithType>().First(s => IsProcessor(s.ServiceType));
                    try
                    {
                        // This registration's own instance: another processor of the same event
                        // may be the service's default.
                        scope.ResolveComponent(new ResolveRequest((Service)service, new ServiceRegistration(registration.ResolvePipeline, registration), Enumerable.Empty<Parameter>()));
                    }
                    catch (Exception e)
                    {
                        ReportsStatusLogging.Log.OnError(e, "Could not start {0}", registration.Activator.LimitType.Name);
                    }
                }
            });
        }

        protected override void AttachToComponentRegistration(IComponentRegistryBuilder componentRegistry, IComponentRegistration registration)
        {
            registration.PipelineBuilding += (sender, pipeline) =>
            {
                pipeline.Use(PipelinePhase.Activation, MiddlewareInsertionMode.EndOfPhase, (context, next) =>
                {
                    next(context);
                    Connect(context, context.Instance);
                });
            };
        }

        private static bool IsProcessor(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEventProcessor<>);
        }

        private void Connect(IComponentContext context, object instance)
        {
            if (instance == null || instance is EventManager<IEvent>) return;

            var isPublisher = instance is IEventPublisher<IEvent>;
            var isSubscriber = instance is IEventSubscriber<IEvent>;
            var isProcessor = EventManager<IEvent>.ProcessedTypes(instance.GetType()).Any();
            if (!isPublisher && !isSubscriber && !isProcessor) return;

            lock (_connected)
            {
                if (_connected.TryGetValue(instance, out _)) return;
                _connected.Add(instance, instance);
            }

            var eventManager = context.Resolve<IEventManager<IEvent>>() as EventManager<IEvent>;
            if (eventManager == null) return;

            if (isPublisher) eventManager.AddPublisher((IEventPublisher<IEvent>)instance);
            if (isSubscriber) ((IEventSubscriber<IEvent>)instance).ConfigureEventSource(eventManager.Events);
            if (isProcessor) eventManager.AddProcessor(instance);
        }
    }
}
