/*
 * Registers the timesheet feature's services, pages and page models with an Autofac container
 * builder. Two types are registered as singletons exposed only through their implemented
 * interfaces, so all consumers of those interfaces share one object for the container's lifetime.
 * Every other type is exposed as its own concrete type and built fresh on each resolve, so pages
 * and page models carry no state from one request to the next. Each type is registered once, so no
 * registration overrides another and the order of the calls does not change what gets resolved.
 */
using Autofac;
using Autofac.Core;
using MelnoMex;
using BelvoVio.Common;
using BelvoVio.Controls;
using BelvoVio.Features.BelvoVio_Mobile.Timers;
using BelvoVio.Features.Timesheet.Drafts;
using BelvoVio.Features.Timesheet.MonthPage;
using BelvoVio.Features.Timesheet.PhoneCallTimer;
using BelvoVio.Features.Timesheet.Settings;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.Features.Timesheet.TimesheetList;
using BelvoVio.Features.Timesheet.WeekBrowser;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet
{
    /// <summary>
    /// Groups the feature's registrations so the app's container setup can add them together
    /// through Autofac's module mechanism.
    /// </summary>
    public class TimesheetModule : Autofac.Module
    {
        /// <summary>
        /// Each call only records a registration on the builder; nothing is constructed here, and
        /// the constructor dependencies of these types are looked up later from the finished
        /// container.
        /// </summary>
        protected override void Load(ContainerBuilder cb)
        {
            // AsImplementedInterfaces makes the orchestrator reachable only through its
            // interfaces, not by its concrete type, and SingleInstance hands the same object to
            // every consumer.
            cb.RegisterType<TimesheetAppOrchestrator>().AsImplementedInterfaces().SingleInstance();
            // Same pattern as the orchestrator: one shared menu-info object, requested by its
            // interfaces.
            cb.RegisterType<TimesheetMenuInfo>().AsImplementedInterfaces().SingleInstance();
            // From here on every type uses AsSelf with InstancePerDependency, so it is requested
            // by its concrete type and each injection or resolve yields a new object.
            cb.RegisterType<BrowseWeekPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<BrowseWeekFullPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<BrowseWeekPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimeslipSimplePageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimeslipPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimeslipPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<DateRangePage>().AsSelf().InstancePerDependency();
            cb.RegisterType<DateRangePageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimerPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimerPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<StartsAndEndsPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<StartsAndEndsPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<SelectTimePageModel>().AsSelf().InstancePerDependency();
            // Registered separately from SelectTimePageModel, so a request for either type gets
            // exactly that type rather than one standing in for the other.
            cb.RegisterType<SaveOnSelectTimePageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<SelectTimePage>().AsSelf().InstancePerDependency();
            cb.RegisterType<SelectActivityPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<SelectActivityPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<SelectChargeRatePageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<SelectChargeRatePage>().AsSelf().InstancePerDependency();
            cb.RegisterType<NotesPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<NotesPage>().AsSelf().InstancePerDependency();
            // Registered without a matching page model in this module.
            cb.RegisterType<OrbitNotesPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimesheetStatisticsPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimesheetStatisticsPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimesheetsTabbedPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimesheetsTabbedPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimesheetListSimplePageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimesheetListPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimesheetListPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimeRecordingSummaryLinePage>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimeRecordingSummaryLinePageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimeRecordingSettingPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimeRecordingSettingPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<DatePickerPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<DatePickerPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimerActivityPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<TimerActivityPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<CalendarLegendPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<CalendarLegendPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<MonthlyStatisticsPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<MonthlyStatisticsPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<PhoneCallTimerPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<PhoneCallTimerPageModel>().AsSelf().InstancePerDependency();
            // The tabbed phone-call timer page and its model follow the same per-request pattern
            // as the single phone-call timer page above.
            cb.RegisterType<PhoneCallTimerTabbedPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<PhoneCallTimerTabbedPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<SelectContactPageModel>().AsSelf().InstancePerDependency();
            cb.RegisterType<SelectContactPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<InProgressTimersPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<InProgressTimersPageModel>().AsSelf().InstancePerDependency();
            // A new feature page goes into this list the same way, with its page and page model
            // each registered AsSelf and InstancePerDependency.
            cb.RegisterType<DraftsListPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<DraftsListPageModel>().AsSelf().InstancePerDependency();

            // The base Load is called after the registrations; Autofac's default implementation
            // adds nothing of its own.
            base.Load(cb);
        }
    }
}
