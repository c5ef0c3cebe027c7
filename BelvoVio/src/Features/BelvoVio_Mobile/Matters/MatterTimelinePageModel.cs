/*
 * Shows one matter's dates as two lists, completed and due, for a timeline tab. Configure takes
 * the matter id from the summary in the config. WillAppear then subscribes to that matter and, on
 * each update, stores the matter, splits its dates by the Completed flag, orders each part by
 * SortOrder, and sets the Show flags and IsLoading that the view binds to. SwapToTab publishes a
 * navigation event for this page and records an analytics event with the user's tenant. Every
 * property setter raises a change only when the value differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using BelvoVio.Features.Matters.MatterList;
using Newtonsoft.Json;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    public class MatterTimelinePageModel : OutputViewModel, IViewModelWithCfg<MatterDetailsCfg>
    {
        /// <summary>
        /// Resets both lists to visible until WillAppear receives dates.
        /// </summary>
        public void Configure(MatterDetailsCfg cfg)
        {
            PageTitle = "Timeline";
            // Only the id is kept here; the full matter arrives later through the subscription in
            // WillAppear.
            MatterId = cfg.MatterSummary.Id;
            ShowCompleted = ShowDue = true;
        }

        public MatterTimelinePageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
        }

        private int _matterId;

        public int MatterId
        {
            get => _matterId;
            set
            {
                if (_matterId == value) return;
                _matterId = value;
                OnPropertyChanged(nameof(MatterId));
            }
        }

        private Matter _matter;

        public Matter Matter
        {
            get => _matter;
            set
            {
                if (Equals(_matter, value)) return;
                _matter = value;
                OnPropertyChanged(nameof(Matter));
            }
        }

        private MatterDateEntry[] _dates;

        public MatterDateEntry[] CompletedDates
        {
            get => _dates;
            set
            {
                // Arrays compare by reference here, so each new array from ToArray raises a change
                // even when its entries match.
                if (Equals(CompletedDates, value)) return;
                _dates = value;
                OnPropertyChanged(nameof(CompletedDates));
            }
        }

        private MatterDateEntry[] _dueDates;

        public MatterDateEntry[] DueDates
        {
            get => _dueDates;
            set
            {
                if (Equals(DueDates, value)) return;
                _dueDates = value;
                OnPropertyChanged(nameof(DueDates));
            }
        }

        private bool _showCompleted;

        public bool ShowCompleted
        {
            get => _showCompleted;
            set
            {
                if (_showCompleted == value) return;
                _showCompleted = value;
                OnPropertyChanged(nameof(ShowCompleted));
            }
        }

        private bool _showDue;

        public bool ShowDue
        {
            get => _showDue;
            set
            {
                if (_showDue == value) return;
                _showDue = value;
                OnPropertyChanged(nameof(ShowDue));
            }
        }


        public void SwapToTab()
        {
            // The event names this page model as its target, and the analytics event that follows
            // carries the tenant id as its only property.
            _publish(new NavigationEvent() { ToPage = nameof(MatterTimelinePageModel) });
            Analytics.TrackEvent("View MatterSummary Timeline",
                new Dictionary<string, string>()
                {
                    {
                        "Tenant", _app.User.TenantId
                    }
                });
        }

        public override void WillAppear()
        {
            IsLoading = true;
            // With no id set, no subscription starts and IsLoading stays true.
            if (MatterId != 0)
            {
                // A new subscription is made on each appearance, and OnHide is passed both to the
                // request and to DisposedBy, so the subscription's lifetime follows the page's
                // hide signal.
                _app.Matter.GetFilenumberSubscription(MatterId, OnHide)
                    .UpdateUIWith(m =>
                    {
                        if (m == null) return;
                        Matter = m;
                        // A matter without dates keeps the earlier lists and leaves IsLoading
                        // true.
                        if (Matter.Dates == null) return;
                        // Completed dates go in ascending SortOrder and due dates in descending
                        // order: entries with SortOrder 1, 2, 3 list as 1, 2, 3 when completed and
                        // as 3, 2, 1 when due.
                        CompletedDates = Matter?.Dates.Dates
                            .Where(a => a.Completed)
                            .OrderBy(a => a.SortOrder)
                            .ToArray();
                        DueDates = Matter?.Dates.Dates
                            .Where(a => !a.Completed)
                            .OrderByDescending(a => a.SortOrder)
                            .ToArray();
                        // The Show flags follow each update: an empty list hides its section and
                        // it shows again when later updates bring dates.
                        ShowCompleted = CompletedDates.Length != 0;
                        ShowDue = DueDates.Length != 0;
                        IsLoading = false;
                    })
                    .Until(OnError)
                    .DisposedBy(OnHide);
            }
        }
    }
}
