/*
 * Builds a three-tab matter list (Recent, All, Favourites) whose pages all share one
 * MattersListPageModel, and exposes a command for creating a timeslip. Configure must run before
 * the page is shown: it sets the flags, picks the start tab from the favourites-first setting,
 * builds the timeslip command, resolves the shared list model from the incoming cfg and wraps it
 * in three pages. Each page carries a callback that publishes a category-changed event aimed at
 * that shared model, so the tabs reuse one list instead of holding separate ones. Wake publishes a
 * refresh request for the list.
 */
namespace BelvoVio.Features.Matters.MatterList
{
    using System;
    using MelnoMex.Common.Client.Reactions.Commanding;
    using Navigation;
    using BelvoVio.Features.Composition;
    using BelvoVio.Features.Navigation.Pages;
    using BelvoVio.Features.Timesheet.Timeslip;
    using BelvoVio.GraphQL.App;
    using BelvoVio.Helpers;
    using MelnoMex.Common.Client;
    using MelnoMex.Common.Client.Extensions;
    using MelnoMex.Common.Client.Reactive;
    using MelnoMex.Common.Client.Reactions.Interfaces;
    using System.Reactive;
    using System.Windows.Input;
    using Xamarin.Forms;
    using MelnoMex.Interfaces.Client;

    public class MattersListTabbedPageModel :
        RxnViewModel,
        IViewModelWithCfg<MattersListPageModel.Cfg>
    {
        /// <summary>
        /// Used in Configure to resolve the shared list model and in CreateMatterListWithCategory
        /// to resolve each tab's page around it.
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
                // Equals on arrays compares references, so assigning a new array holding the same
                // pages still raises the change.
                if (Equals(Tabs, value))
                {
                    return;
                }

                _tabs = value;
                OnPropertyChanged(nameof(Tabs));
            }
        }

        bool _hasTimeslip;
        public bool HasTimeslip
        {
            get
            {
                return _hasTimeslip;
            }

            set
            {
                if (_hasTimeslip == value)
                {
                    return;
                }

                _hasTimeslip = value;
                OnPropertyChanged(nameof(HasTimeslip));
            }
        }

        bool _forConnect;
        public bool ForConnect
        {
            get
            {
                return _forConnect;
            }

            set
            {
                if (_forConnect == value)
                {
                    return;
                }

                _forConnect = value;
                OnPropertyChanged(nameof(ForConnect));
            }
        }

        ICommand _createTimeslipCommand;
        public ICommand CreateTimeslipCommand
        {
            get
            {
                return _createTimeslipCommand;
            }

            set
            {
                if (Equals(_createTimeslipCommand, value))
                {
                    return;
                }

                _createTimeslipCommand = value;
                OnPropertyChanged(nameof(CreateTimeslipCommand));
            }
        }

        ICommand _settingsCommand;
        public ICommand SettingsCommand
        {
            get
            {
                return _settingsCommand;
            }

            set
            {
                if (Equals(_settingsCommand, value))
                {
                    return;
                }

                _settingsCommand = value;
                OnPropertyChanged(nameof(SettingsCommand));
            }
        }

        int _startTabIndex;
        public int StartTabIndex
        {
            get { return _startTabIndex; }
            set
            {
                if (_startTabIndex == value){return;}
                _startTabIndex = value;
                OnPropertyChanged(nameof(StartTabIndex));
            }
        }

        public MattersListTabbedPageModel(AppController app, INavigationService<IRxnPageModel> nav, IResolvePages resolver) : base(app, nav)
        {
            _resolver = resolver;
        }

        public void Configure(MattersListPageModel.Cfg cfg)
        {
            ForConnect = AppConst.AppVersion.IsConnect();
            // A timeslip is offered only outside timesheet mode and outside the Connect build; for
            // example, ForTimesheet false on a non-Connect build gives true.
            HasTimeslip = !cfg.ForTimesheet && !ForConnect;
            // Index 2 is the Favourites tab and index 0 is Recent, matching the array order built
            // below, so reordering the tabs must update these indexes.
            StartTabIndex = _app.Settings.ShouldShowFavouriteMattersFirst ? 2 : 0;

            // The can-execute input is taken from HasTimeslip as set just above, so this
            // assignment must come after it.
            CreateTimeslipCommand =
                _publish.OnExecute(_ => _nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg() { ShouldToastValidationWarning = false }, false),
                                   HasTimeslip.ToObservable());

            // One model resolved from cfg backs all three tabs, so switching tabs changes its
            // category rather than loading another list.
            var newCfg = _resolver.ResolvePageModel<MattersListPageModel, MattersListPageModel.Cfg>(cfg).DisposedBy(this);
            Tabs = new Page[]{CreateMatterListWithCategory(FilterOptionsType.Recent, @"Recent", "tim_clock", newCfg),
                              CreateMatterListWithCategory(FilterOptionsType.All, @"All", "sec_court", newCfg),
                              CreateMatterListWithCategory(FilterOptionsType.Favourite, @"Favourites", "sha_star", newCfg) };
        }

        public override IDisposable Show()
        {
            // Returns an empty disposable because Show sets up no subscriptions of its own.
            return new System.Reactive.Disposables.CompositeDisposable();
        }

        Page CreateMatterListWithCategory(FilterOptionsType matterListType, string title, string icon, MattersListPageModel model)
        {
            var page = _resolver.ResolvePageWithModel<MattersListPage>(model);

            // The callback publishes MatterListCategoryChanged with this tab's filter, addressed
            // through For(model.Me) to the shared model.
            return model.AsPageWith<MattersListPage>(page, title, icon,
                                                    () => _publish(new MattersListPageModel.MatterListCategoryChanged(matterListType).For(model.Me)));
        }

        public override void Wake()
        {
            // Wake asks the shared list model to reload through a published RefreshMatterList
            // message rather than a direct call.
            _publish(new MattersListPageModel.RefreshMatterList());
        }
    }
}
