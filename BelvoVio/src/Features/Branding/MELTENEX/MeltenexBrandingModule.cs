using Autofac;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Timesheet.WeekBrowser;

namespace BelvoVio.Features.Branding.MELTENEX
{
    /// <summary>
    /// Applies the MELTENEX theme and registers its brand, activity provider and page set as
    /// singletons.
    /// </summary>
    public class MeltenexBrandingModule : Module
    {
        protected override void Load(ContainerBuilder cb)
        {
            // The theme and app version are static settings applied while the container is built,
            // before anything is resolved.
            MeltenexAppTheme.Apply();
            AppConst.AppVersion = AppType.VALRONO;

            cb.RegisterType<MeltenexBrand>().AsImplementedInterfaces().SingleInstance();
            
            cb.RegisterType<MeltenexTimesheetActivityProvider>().AsImplementedInterfaces().SingleInstance();

            cb.RegisterType<MeltenexAppPages>().AsImplementedInterfaces().SingleInstance();

            base.Load(cb);
        }
    }
}
