/*
 * Turns one resolved list page model into two tab pages for the tabbed parties list. Configure
 * must run before Tabs or CreateTimeslipCommand are bound, since both stay null until then. It
 * resolves the list model from the Cfg and ties that model's disposal to this object. It then
 * builds each tab with an appearing callback that publishes the tab's filter to that shared model.
 */
using System;
using System.Windows.Input;
using MelnoMex.Common.Client.Extensions;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.Helpers;
using Xamarin.Forms;
using static MelnoMex.Common.Client.Reactions.Commanding.RxnCommandExtensions;

namespace BelvoVio.Features.Parties.PartiesList
{
    /// <summary>
    /// Two tabs, All and VIP, that share one list page model; showing a tab publishes its category.
    /// </summary>
    public class PartiesListTabbedPageModel : OutputViewModel, IViewModelWithCfg<PartiesListPageModel.Cfg>
    {
        /// <summary>
        /// Used both for the shared list page model and for each tab's page.
        /// </summary>
        readonly IResolvePages _resolver;
        Page[] _tabs;
        public Page[] Tabs
        {
            get
            {
                return _tabs;
            }

            private set
            {
                // Setting the same array does not raise PropertyChanged.
                if (Equals(Tabs, value))
                {
                    return;
                }
                _tabs = value;
                OnPropertyChanged();
            }
        }

        ICommand _createTimeslipCommand;
        public ICommand CreateTimeslipCommand
        {
            get
            {
                return _createTimeslipCommand;
            }

            // The setter is public, unlike the Tabs setter, and Configure replaces the command on
            // each call.
            set
            {
                if (Equals(_createTimeslipCommand, value))
                {
                    return;
                }
                _createTimeslipCommand = value;
                OnPropertyChanged();
            }
        }

        public PartiesListTabbedPageModel(AppController app,
            INavigationService<IRxnPageModel> nav,
            IResolvePages resolver)
                : base(app, nav)
        {
            _resolver = resolver;

            PageTitle = "Clients & Contacts";
        }

        public void Configure(PartiesListPageModel.Cfg cfg)
        {
			// The timeslip page is opened without a validation-warning toast.
			CreateTimeslipCommand = _publish.OnExecute(_ => _nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg { ShouldToastValidationWarning = false }, false));
			
            // The shared model is disposed together with this page model.
            var pageModel = _resolver.ResolvePageModel<PartiesListPageModel, PartiesListPageModel.Cfg>(cfg)
                                        .DisposedBy(this);

            // Array order is tab order: All first, then VIP, which filters by
            // FilterOptionsType.Favourite. A second Configure call resolves another model and
            // replaces both tabs.
            Tabs = new[]
            {
                CreateMatterListWithCategory(FilterOptionsType.All, "All", "use_male_fem", pageModel),
                CreateMatterListWithCategory(FilterOptionsType.Favourite, "VIP", "sha_star", pageModel)
            };
        }

        /// <summary>
        /// Resolves a separate page per tab but binds each to the same model; partyListType is
        /// captured per call, so each tab's callback publishes its own category.
        /// </summary>
        Page CreateMatterListWithCategory(FilterOptionsType partyListType, string title, string icon, PartiesListPageModel model)
        {
            var page = _resolver.ResolvePageWithModel<PartiesListPage>(model);
            return model.AsPageWith(
                    page,
                    title,
                    icon,
                    onAppearing: () => _publish(new PartiesListPageModel.PartyListCategoryChanged(partyListType)));
        }

        /// <summary>
        /// Wake does nothing for this page model.
        /// </summary>
        public override void Wake()
        {
        }
    }
}
