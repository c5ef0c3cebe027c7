/*
 * Holds five boolean flags, which by their names choose the fields shown in a time-recording
 * summary line, and exposes them as properties that raise change notifications. The constructor
 * sets the page title, and Hide is overridden with no action.
 */
using System.Reactive.Linq;
using Splat;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.Timesheet.Settings {
    public class TimeRecordingSummaryLinePageModel : RxnPageModel {
        /// <summary>
        /// Each setter returns early when the value is unchanged, so repeated assignments raise no
        /// notification. The string passed to OnPropertyChanged must match the property name, or
        /// listeners matching on that name will miss the update.
        /// </summary>
        bool includesClientName; public bool SummaryIncludesClientName { get { return includesClientName; } set { if (includesClientName == value) return; includesClientName = value; OnPropertyChanged("SummaryIncludesClientName"); } }
        bool includesFileNumber; public bool SummaryIncludesFileNumber { get { return includesFileNumber; } set { if (includesFileNumber == value) return; includesFileNumber = value; OnPropertyChanged("SummaryIncludesFileNumber"); } }
        bool includesMatterTitle; public bool SummaryIncludesMatterTitle { get { return includesMatterTitle; } set { if (includesMatterTitle == value) return; includesMatterTitle = value; OnPropertyChanged("SummaryIncludesMatterTitle"); } }
        bool includesActivity; public bool SummaryIncludesActivity { get { return includesActivity; } set { if (includesActivity == value) return; includesActivity = value; OnPropertyChanged("SummaryIncludesActivity"); } }
        bool includesBillingNotes; public bool SummaryIncludesBillingNotes { get { return includesBillingNotes; } set { if (includesBillingNotes == value) return; includesBillingNotes = value; OnPropertyChanged("SummaryIncludesBillingNotes"); } }

        public TimeRecordingSummaryLinePageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav) {
            PageTitle = "Summary Line";
        }

        /// <summary>
        /// Empty override, so hiding this page runs no page-specific steps here.
        /// </summary>
        public override void Hide() {

        }
    }
}
