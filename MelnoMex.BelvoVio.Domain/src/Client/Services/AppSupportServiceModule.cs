/*
 * Autofac module wiring the support-service pieces: the status publisher, system status service,
 * error channel and error logger are single shared instances, while the support service client is
 * not.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    using Autofac;

    using MelnoMex.Common.Client.Http;
    using MelnoMex.Common.Client.Logging;
    using MelnoMex.Common.Client.Services;
    using MelnoMex.Interfaces.Client;
    using MelnoMex.Interfaces.Client.Configuration;
    using MelnoMex.BelvoVio.Domain.Client.Core.Service;

    public class AppSupportServiceModule
        : Autofac.Module
    {
        protected override void Load(ContainerBuilder cb)
        {
            cb.RegisterType<AppSystemStatusPublisher>().AsSelf().AsImplementedInterfaces()
                .SingleInstance();

            cb.RegisterAndActivate<SystemStatusService>().AsSelf().AsImplementedInterfaces()
                .SingleInstance();

            // Without SingleInstance, Autofac builds a new client, with its own configuration
            // subscription, for each resolution.
            cb.RegisterType<AppSupportService>().AsImplementedInterfaces();

            cb.RegisterType<AppSupportErrorChannel>().AsImplementedInterfaces().SingleInstance();

            cb.RegisterAndActivate<ReporterErrorLogger>().AsSelf().SingleInstance();

            base.Load(cb);
        }
    }
}
