/*
 * Registers the alert orchestrator as one shared instance under every interface it implements, and
 * builds a fresh result popup page and page model on each resolve.
 */
using Autofac;
using BelvoVio.Controls;

namespace BelvoVio.Features.Alerts
{
    public class AlertModule : Module
    {
        protected override void Load(ContainerBuilder cb)
        {
            cb.RegisterType<UserAlertOrchestrator>()
                .AsImplementedInterfaces()
                .SingleInstance();

            cb.RegisterType<ResultPopupPage>()
                .AsSelf()
                .InstancePerDependency();

            cb.RegisterType<ResultPopupPageModel>()
                .AsSelf()
                .InstancePerDependency();

            base.Load(cb);
        }
    }
}
