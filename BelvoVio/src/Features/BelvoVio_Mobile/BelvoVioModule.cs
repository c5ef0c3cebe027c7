/*
 * Registers this feature's pages and their page models with an Autofac container builder so they
 * can be resolved by their concrete types. Each page and page model is created fresh on every
 * resolve, so no screen instance or its state is shared between navigations. One settings
 * orchestrator is the exception: it is a single shared instance that can only be requested through
 * its interfaces. The nested detail and leads modules add their own registrations when this module
 * loads.
 */
using Autofac;
using BelvoVio.Features.BelvoVio_Mobile.Matters;
using BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages;
using BelvoVio.Features.BelvoVio_Mobile.Notes;
using BelvoVio.Features.BelvoVio_Mobile.Parties;
using BelvoVio.Features.BelvoVio_Mobile.SmartSettings;
using BelvoVio.Features.BelvoVio_Mobile.StaffDetails;
using BelvoVio.Features.BelvoVio_Mobile.Timers;
using BelvoVio.Features.Settings;
using BelvoVio.Features.Parties.PartiesList;
using BelvoVio.Features.GraphPages;
using BelvoVio.Features.Leads;

namespace BelvoVio.Features.BelvoVio_Mobile
{
    class BelvoVioModule : Module
    {
        /// <summary>
        /// Autofac calls this once, when the module is registered on a ContainerBuilder and before
        /// the container is built; registrations added after the build are not seen.
        /// </summary>
        protected override void Load(ContainerBuilder cb)
        {
            // Pages and page models are registered as pairs, and AsSelf means only the concrete
            // type resolves them. Any new screen needs both halves added here, or resolving the
            // missing one fails.
            cb.RegisterType<StaffListPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<StaffListPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<PartiesListPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<PartiesListPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<PartiesListTabbedPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<PartiesListTabbedPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<TimesheetGraphPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimesheetGraphPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<MainPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<MainPageModel>().AsSelf().InstancePerDependency();

            // SingleInstance gives one object for the container's lifetime.
            // AsImplementedInterfaces exposes it only through its interfaces, so asking for
            // SmartSettingsOrchestrator by class fails; consumers must depend on an interface.
            cb.RegisterType<SmartSettingsOrchestrator>().AsImplementedInterfaces().SingleInstance();

            cb.RegisterType<InProgressTimersPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<InProgressTimersPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<CreateFileNotePage>().AsSelf().InstancePerDependency();
            cb.RegisterType<CreateFileNotePageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<CreateClientNotePage>().AsSelf().InstancePerDependency();
            cb.RegisterType<CreateClientNotePageModel>().AsSelf().InstancePerDependency();

            // ------------- Menu  Button Pages---------------------
            cb.RegisterType<MenuButtonSettingPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<MenuButtonSettingPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<MenuButtonTypeSelectorPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<MenuButtonTypeSelectorPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<DefaultButtonBuilderPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<DefaultButtonBuilderPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<SuggestedButtonBuilderPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<SuggestedButtonBuilderPageModel>().AsSelf().InstancePerDependency();

            // ------------- App Button Builder ----------------------
            cb.RegisterType<AppButtonBuilderPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<AppButtonBuilderPageModel>().AsSelf().InstancePerDependency();

            // ------------- Map And Other Generic Pages -------------

            cb.RegisterType<MapPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<MapPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<DirectionsPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<DirectionsPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<DocumentPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<DocumentPageModel>().AsSelf().InstancePerDependency();

            // ------------- Modules ---------------------------------

            cb.RegisterModule<MatterDetailsModule>();
            // RegisterModule runs each module's Load on this same builder. If a module registers a
            // type already registered here, Autofac's default is that the later registration wins.
            cb.RegisterModule<PartyDetailsModule>();
            cb.RegisterModule<StaffDetailsModule>();
            cb.RegisterModule<LeadsModule>();           
        }
    }
}
