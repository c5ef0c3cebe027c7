/*
 * Registers the Connect feature's pages and their page models with Autofac, then pulls in the
 * matter details registrations. Each type is registered as itself with InstancePerDependency, so
 * every resolve, such as opening a page again, gets a new page and a new model instead of reusing
 * an earlier one. Pages and models are registered in pairs, one pair per screen.
 */
using System.Reactive.Linq;
using Autofac;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Extensions;
using BelvoVio.Features.Matters;
using BelvoVio.Features.BelvoVio_Mobile;
using BelvoVio.Features.BelvoVio_Mobile.Matters;
using BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages;
using BelvoVio.Features.BelvoVio_Mobile.Notes;
using Xamarin.Forms;

namespace BelvoVio.Features.Connect
{
    public class ConnectModule : Module
    {
        /// <summary>
        /// Each type is registered once and resolved by its own class, so the order of these
        /// registrations does not change what gets resolved.
        /// </summary>
        protected override void Load(ContainerBuilder cb)
        {
            // Registered AsSelf only, so these types are resolved by their concrete class and not
            // through any interface they implement.
            cb.RegisterType<ConnectMainPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<ConnectMainPageModel>().AsSelf().InstancePerDependency();


            cb.RegisterType<ConnectMatterDetailsTabbedPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<ConnectMatterDetailsTabbedPage>().AsSelf().InstancePerDependency();

            cb.RegisterType<ConnectButtonSettingPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<ConnectButtonSettingPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<DefaultButtonBuilderPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<DefaultButtonBuilderPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<GeneralMaterialPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<GeneralMaterialPage>().AsSelf().InstancePerDependency();

            cb.RegisterType<GeneralMaterialLinkPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<GeneralMaterialLinkPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<FirmContactPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<FirmContactPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<CreateFileNotePage>().AsSelf().InstancePerDependency();
            cb.RegisterType<CreateFileNotePageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<MapPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<MapPage>().AsSelf().InstancePerDependency();

            cb.RegisterType<ConnectWelcomePage>().AsSelf().InstancePerDependency();
            cb.RegisterType<ConnectWelcomePageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<DirectionsPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<DirectionsPageModel>().AsSelf().InstancePerDependency();

            // Because MatterDetailsModule is nested here, registering ConnectModule alone also
            // brings in every registration that module makes.
            cb.RegisterModule<MatterDetailsModule>();
        }
    }
}
