/*
 * Sets up the timesheet screen as a set of tabs that all share one list page model. When it is
 * shown, it builds a command that pushes the timeslip page. It then resolves a single
 * TimesheetListPageModel and creates three tab pages over it, one each for All, Incomplete and
 * NotSynced. Each tab carries a callback that publishes a TimesheetCategoryChanged event with that
 * tab's filter, so the shared model is told which category to show.
 */
using System;
using System.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.Helpers;
using Xamarin.Forms;
using static BelvoVio.Features.Timesheet.TimesheetList.TimesheetListPageModel;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries;

namespace BelvoVio.Features.Timesheet.TimesheetList
{
    public class TimesheetsTabbedPageModel : OutputViewModel
    {
        private readonly IResolvePages _resolver;
        private ICommand _createTimeslipCommand;
        private Page[] _tabs;

        public ICommand CreateTimeslipCommand
        {
            get { return _createTimeslipCommand; }
            private set
            {
                // Skips the change notification when the same command instance is assigned again.
                if (Equals(_createTimeslipCommand, value)) return;

                _createTimeslipCommand = value;
                OnPropertyChanged(nameof(CreateTimeslipCommand));
            }
        }

        public Page[] Tabs
        {
            get { return _tabs; }
            private set
            {
                // Arrays compare by reference here, so each new array built in Show raises the
                // notification.
                if (Equals(Tabs, value)) return;

                _tabs = value;
                OnPropertyChanged(nameof(Tabs));
            }
        }

        public TimesheetsTabbedPageModel(
            AppController app,
            INavigationService<IRxnPageModel> nav,
            IResolvePages resolver) : base(app, nav)
        {
            _resolver = resolver;

            PageTitle = "Timesheet";
        }

        /// <summary>
        /// Rebuilds the command and all tabs on every call. Nothing is subscribed, so an empty
        /// disposable is returned.
        /// </summary>
        public override IDisposable Show()
        {
            CreateTimeslipCommand = _publish.OnExecute(_nav.Push<TimeslipPageModel>());

            // One model instance is passed to every tab, so the tabs share its state and differ
            // only by the filter they publish.
            var listModel = _resolver.ResolvePageModel<TimesheetListPageModel>();
            Tabs = new []
            {
                CreateTimesheetListCategory(listModel, LookupTimeslips.FilterOptions.All, "All", "All"),
                CreateTimesheetListCategory(listModel, LookupTimeslips.FilterOptions.Incomplete, "Incomplete", "TimeSheetIncomplete"),
                CreateTimesheetListCategory(listModel, LookupTimeslips.FilterOptions.NotSynced, "Not Submitted", "TimeSheetNotSubmitted")
            };

            return System.Reactive.Disposables.Disposable.Empty;
        }

        /// <summary>
        /// Resolves a fresh page bound to the given model and wraps it with the tab title and icon
        /// name. The callback publishes the filter change for this tab.
        /// </summary>
        private Page CreateTimesheetListCategory(TimesheetListPageModel model, LookupTimeslips.FilterOptions filter, string title, string icon)
        {
            var page = _resolver.ResolvePageWithModel<TimesheetListPage>(model);

            return model.AsPageWith(page, title, icon,
                () => _publish(new TimesheetCategoryChanged(filter)));
        }
    }
}
