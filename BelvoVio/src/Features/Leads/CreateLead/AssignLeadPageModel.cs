/*
 * Backs a page that assigns a lead, given by the configured LeadId, to a staff member with a due
 * date. Show subscribes to the lead feed, where user query results rebuild StaffList and an assign
 * mutation result clears loading and returns to the main page. Each StaffFilter change also
 * requests users again. Both commands are created in Show, so they are null before it runs.
 * Disposing its return value ends the subscriptions.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Common;
using BelvoVio.Component;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;

namespace BelvoVio.Features.Leads.CreateLead
{
    public class AssignLeadPageModel : RxnViewModel, IViewModelWithCfg<AssignLeadPageModel.Cfg>
    {
        private Guid leadId;
        private DateTime duedate;
        private DateTime today;
        private string staffId;
        private string staffFilter;
        private ObservableCollectionFast<StaffDisplay> staffList;
        private ICommand _staffSelectedCommand;
        private ICommand _assignStaffCommand;

        public class RefreshUI:IAction
        { }

        public class Cfg : PropertiesBasedCfg
        {
            public Guid LeadId { get; set; }
        }

        public Guid LeadId
        {
            get => leadId;
            set
            {
                if (leadId == value)
                    return;

                leadId = value;
                OnPropertyChanged(nameof(LeadId));
            }
        }

        public DateTime DueDate
        {
            get => duedate;
            set
            {
                if (DateTime.Equals(duedate, value))
                    return;

                duedate = value;
                OnPropertyChanged(nameof(DueDate));
            }
        }

        public DateTime Today
        {
            get => today;
            set
            {
                if (DateTime.Equals(today, value))
                    return;

                today = value;
                OnPropertyChanged(nameof(Today));
            }
        }

        public string StaffId
        {
            get => staffId;
            set
            {
                // Matching ignores case under the current culture, so a value that differs only in
                // letter case is not stored and raises no change.
                if (string.Equals(staffId, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                staffId = value;
                OnPropertyChanged(nameof(StaffId));
            }
        }

        public string StaffFilter
        {
            get => staffFilter;
            set
            {
                // With the same case-insensitive check, a case-only edit raises no StaffFilter
                // change, so Show issues no new user request.
                if (string.Equals(staffFilter, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                staffFilter = value;
                OnPropertyChanged(nameof(StaffFilter));
            }
        }

        public ObservableCollectionFast<StaffDisplay> StaffList
        {
            get => staffList;
            set
            {
                if (Equals(StaffList, value))
                    return;

                staffList = value;
                OnPropertyChanged(nameof(StaffList));
            }
        }

        public ICommand StaffSelectedCommand
        {
            get => _staffSelectedCommand;
            set
            {
                if (Equals(_staffSelectedCommand, value))
                    return;

                _staffSelectedCommand = value;
                OnPropertyChanged(nameof(StaffSelectedCommand));
            }
        }

        public ICommand AssignStaffCommand
        {
            get => _assignStaffCommand;
            set
            {
                if (Equals(_assignStaffCommand, value))
                    return;

                _assignStaffCommand = value;
                OnPropertyChanged(nameof(AssignStaffCommand));
            }
        }

        public AssignLeadPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            // Gives the view a non-null list and filter before any query result arrives; DueDate
            // stays at its default until the view sets it.
            StaffList = new ObservableCollectionFast<StaffDisplay>();
            StaffFilter = "";
            Today = DateTime.Today;
        }

        public void Configure(Cfg cfg)
        {
            // Must run before AssignStaffCommand executes, because LeadId is sent as a string in
            // the assign call.
            LeadId = cfg.LeadId;
        }
        
        public override IDisposable Show()
        {
            var disposable = new CompositeDisposable();

            // Only UsersQuery results pass the filter; the inner type check repeats it to get the
            // typed value.
            _app.Lead.LeadSubscription.Where(s => s is UsersQuery).UpdateUIWith(s =>
            {
                if (s is UsersQuery query)
                {
                    // A fresh collection replaces the old one, so earlier selection flags are
                    // dropped and every incoming user starts unselected.
                    StaffList = new ObservableCollectionFast<StaffDisplay>();
                    query.Administrator.Users.User.ForEach(t => StaffList.Add(new StaffDisplay
                    {
                        FriendlyName = t.FriendlyName,
                        GuidId = t.UserID,
                        IsSelected = false
                    }));
                }
            }).Until(OnError).DisposedBy(disposable);

            // Each StaffFilter change issues a new user request, whose result returns through the
            // UsersQuery subscription above.
            this.OnReaction(s => s.StaffFilter).Do(s => _app.Lead.GetUsers(StaffFilter)).Until(OnError).DisposedBy(disposable);

            // Completes the assignment by clearing the loading state raised in AssignStaffCommand,
            // then swapping navigation to the main page.
            _app.Lead.LeadSubscription.Where(s => s is AssignLeadMutation).Do(s =>
            {
                _publish(new ToggleOffLoading());
                _publish(_nav.Swap<MainPageModel>());
            }).Until(OnError).DisposedBy(disposable);

            // The parameter must be a StaffDisplay; any other value is ignored and StaffId keeps
            // its previous value.
            StaffSelectedCommand = new Command(s =>
            {
                if (s is StaffDisplay staffSelectedNow)
                {
                    // The snapshot is taken before StaffList is replaced, because the loop adds to
                    // the new collection.
                    var staffCopy = StaffList.ToList();
                    StaffList = new ObservableCollectionFast<StaffDisplay>();
                    foreach (var staffDisplay in staffCopy)
                    {
                        var tempStaffDisplay = new StaffDisplay
                        {
                            FriendlyName = staffDisplay.FriendlyName,
                            GuidId = staffDisplay.GuidId
                        };
                        // Reference comparison, since StaffDisplay defines no equality of its own.
                        // For example, tapping the second of three rows yields false, true, false.
                        if (staffSelectedNow == staffDisplay)
                        {
                            tempStaffDisplay.IsSelected = true;
                        }
                        else
                        {
                            tempStaffDisplay.IsSelected = false;
                        }
                        StaffList.Add(tempStaffDisplay);
                    }

                    // The list now holds fresh copies, so the chosen id is kept separately in
                    // StaffId for AssignStaffCommand.
                    StaffId = staffSelectedNow.GuidId;
                }
            });
            AssignStaffCommand = new Command(s =>
            {
                // Guards the assign call on StaffId; with no selection made, it is still null from
                // construction.
                if (!StaffId.IsNullOrWhitespace())
                {
                    // The loading state raised here is cleared only by the AssignLeadMutation
                    // subscription in Show.
                    _publish(new ToggleIsLoading("Assigning"));
                    _app.Lead.AssignLead(StaffId, _app.User.UserId, DueDate, LeadId.ToString());
                }
                else
                    _publish(new UserError("You need to select a staff member to assign to"));
            });
            return disposable;
        }
    }

    /// <summary>
    /// Row item for the staff list; GuidId holds the user id from the query and IsSelected marks
    /// the chosen row.
    /// </summary>
    public class StaffDisplay
    {
        public bool IsSelected { get; set; }
        public string FriendlyName { get; set; }
        public string GuidId { get; set; }
    }
}
