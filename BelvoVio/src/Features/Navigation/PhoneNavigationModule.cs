using Autofac;

namespace BelvoVio.Features.Navigation
{
    /// <summary>
    /// Navigation on a phone: one stack of pages under the app's main page.
    /// </summary>
    public class PhoneNavigationModule : Module
    {
        protected override void Load(ContainerBuilder cb)
        {
            cb.RegisterType<PhoneNavigationService>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<PageResolver>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<NavigationActionProcessor>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<AppShell>().AsImplementedInterfaces().SingleInstance();

            base.Load(cb);
        }
    }
}
