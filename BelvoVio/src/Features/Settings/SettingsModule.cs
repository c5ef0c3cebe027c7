/*
 * Registers each settings-feature page and its page model with Autofac under its own concrete
 * type, using InstancePerDependency. Every resolve therefore builds a new object, so no page or
 * model is shared between two navigations. Code that needs one of these screens resolves it by its
 * class, not through an interface, and gets a fresh copy each time.
 */
using Autofac;
using BelvoVio.Controls;
using BelvoVio.Features.Support;
using BelvoVio.Features.Navigation.Pages;

namespace BelvoVio.Features.Settings
{
    public class SettingsModule : Module
    {
        /// <summary>
        /// Autofac runs this when the module is added to a container. Each type is registered
        /// exactly once, so the order of these lines does not decide which registration wins.
        /// </summary>
        protected override void Load(ContainerBuilder cb)
        {
            // AsSelf exposes only the concrete type. A constructor that asks for an interface of
            // one of these pages or models is not satisfied by these registrations.
            cb.RegisterType<SettingsPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<SettingsPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<ChangePasswordPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<ChangePasswordPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<AboutPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<AboutPage>().AsSelf().InstancePerDependency();

            cb.RegisterType<DefaultTimePeriodPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<DefaultTimePeriodPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<LoginDetailsPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<LoginDetailsPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<RvEnumSelectionPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<RvEnumSelectionPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<ActivityButtonSettingPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<ActivityButtonSettingPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<ActivityButtonBuilderPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<ActivityButtonBuilderPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<IconSelectionPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<IconSelectionPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<WarningSettingsPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<WarningSettingsPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<DefaultSettingsPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<DefaultSettingsPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<DisplaySettingsPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<DisplaySettingsPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<SupportEmailPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<SupportEmailPageModel>().AsSelf().InstancePerDependency();
            // Hands control to the base Module.Load after every registration above has been added
            // to the builder.
            base.Load(cb);
        }
    }
}
