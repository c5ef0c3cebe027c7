/*
 * Backs a page that shows one month's timesheet statistics of a chosen kind: total, chargeable or
 * non-chargeable. It shows a headline time or unit total, an optional fee total and a list of
 * per-matter cells. Configure stores the month, the kind and any supplied matter statistics, and
 * seeds zero totals. ShowLongRunning reads the capture mode and fee visibility, then SetupStats
 * fills the first totals from the supplied statistics, subscribes to matter-statistics replies on
 * the shared timesheet stream and requests the month. Each reply recomputes the totals and
 * rebuilds the list, and all subscriptions sit in a container handed back for disposal on hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using BelvoVio.Common;
using BelvoVio.Component;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using MelnoMex.Common.Client.Reactive;
using System.Reactive.Subjects;
using Splat;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.Timesheet.MonthPage {
    /// <summary>
    /// The title, total and fee properties have private setters, so they change only in Configure,
    /// ShowLongRunning and the statistics handlers below. Each setter skips OnPropertyChanged when
    /// the value is unchanged.
    /// </summary>
    public class MonthlyStatisticsPageModel : OutputViewModel, IViewModelWithCfg<MonthlyStatisticsPageModel.Cfg> {

        /// <summary>
        /// Input for Configure: StartDate both names the month and starts the requested range,
        /// StatType picks which totals are computed, and MatterTimeslips supplies totals to show
        /// before the server reply arrives.
        /// </summary>
        public class Cfg : PropertiesBasedCfg {
	        public StatisticsType StatType;
            public DateTime StartDate;
			/// <summary>
			/// May be null; SetupStats then treats it as an empty list, so the first totals are
			/// zero.
			/// </summary>
			public IEnumerable<MatterTimesheetStatistic> MatterTimeslips;
        }

	    public DateTime StartDate;
	
	    public StatisticsType StatType;
		
        #region Properties

        private string _unitsTitle;
        /// <summary>
        /// Set in ShowLongRunning from the name of the time capture mode enum value.
        /// </summary>
        public string UnitsTitle {
            get {
                return _unitsTitle;
            }
            private set {
                // Uses a culture-aware comparison, so an equal string raises no notification and a
                // recalculation that yields the same total does not refresh the bound view.
                if (String.Equals (_unitsTitle, value, StringComparison.CurrentCulture))
                    return;
                _unitsTitle = value;
                OnPropertyChanged ("UnitsTitle");
            }
        }

        private string _monthName;
        public string MonthName {
            get {
                return _monthName;
            }
            private set {
                if (String.Equals (_monthName, value, StringComparison.CurrentCulture))
                    return;
                _monthName = value;
                OnPropertyChanged ("MonthName");
            }
        }

        private string _listTotalTitle;
        public string ListTotalTitle {
            get {
                return _listTotalTitle;
            }
            private set {
                if (String.Equals (_listTotalTitle, value, StringComparison.CurrentCulture))
                    return;
                _listTotalTitle = value;
                OnPropertyChanged ("ListTotalTitle");
            }
        }

        private string _listTotal;
        public string ListTotal {
            get {
                return _listTotal;
            }
            private set {
                if (String.Equals (_listTotal, value, StringComparison.CurrentCulture))
                    return;
                _listTotal = value;
                OnPropertyChanged ("ListTotal");
            }
        }

        private string _listTotalFees;
        public string ListTotalFees {
            get {
                return _listTotalFees;
            }
            private set {
                if (String.Equals (_listTotalFees, value, StringComparison.CurrentCulture))
                    return;
                _listTotalFees = value;
                OnPropertyChanged ("ListTotalFees");
            }
        }

        private bool _showFees;
        public bool ShowFees {
            get {
                return _showFees;
            }
            private set {
                if (_showFees == value)
                    return;
                _showFees = value;
                OnPropertyChanged ("ShowFees");
            }
        }

        private ObservableCollectionFast<MatterMonthCellModel> _matterItems;

        /// <summary>
        /// Replaced with a fresh collection on setup and on each re-lookup, then filled in place by
        /// the reply handler. Views holding the old instance learn of the new one through the
        /// MatterItems notification.
        /// </summary>
        public ObservableCollectionFast<MatterMonthCellModel> MatterItems {
            get {
                return _matterItems;
            }
            set {
                // Object.Equals first checks reference identity, so assigning the same instance is
                // ignored, while a new instance notifies unless its type defines equality
                // otherwise.
                if (Object.Equals (MatterItems, value))
                    return;
                _matterItems = value;
                OnPropertyChanged ("MatterItems");
            }
        }

        private ICommand _matterSelected;

        public ICommand MatterSelected {
			get {
				return _matterSelected;
			}
			protected set {
				if (Object.Equals (_matterSelected, value))
					return;
				_matterSelected = value;
				OnPropertyChanged ("MatterSelected");
			}
		}

        private ICommand _moreMattersCommand;
        public ICommand MoreMattersCommand {
            get {
                return _moreMattersCommand;
            }
            set {
                if (Object.Equals (_moreMattersCommand, value))
                    return;
                _moreMattersCommand = value;
                OnPropertyChanged ("MoreMattersCommand");
            }
        }

        private ICommand _refreshMattersCommand;
        public ICommand RefreshMattersCommand {
            get {
                return _refreshMattersCommand;
            }
            private set {
                if (Object.Equals (_refreshMattersCommand, value))
                    return;
                _refreshMattersCommand = value;
                OnPropertyChanged ("RefreshMattersCommand");
            }
        }

        private bool _hasMoreMatters;

        /// <summary>
        /// Configure sets this to false; no other code here changes it.
        /// </summary>
        public bool HasMoreMatters {
            get {
                return _hasMoreMatters;
            }
            private set {
                if (_hasMoreMatters == value)
                    return;
                _hasMoreMatters = value;
                OnPropertyChanged ("HasMoreMatters");
            }
        }

        private bool _isLookingUpMatters;

        /// <summary>
        /// The setter is public. Setting the flag to true drives the re-lookup reaction in
        /// SetupStats, and each statistics reply sets it back to false.
        /// </summary>
        public bool IsLookingUpMatters {
            get {
                return _isLookingUpMatters;
            }
            set {
                if (_isLookingUpMatters == value)
                    return;
                _isLookingUpMatters = value;
                OnPropertyChanged ("IsLookingUpMatters");
            }
        }

        #endregion

        /// <summary>
        /// Only the title is set here; Configure supplies the month, kind and statistics before the
        /// page is shown.
        /// </summary>
        public MonthlyStatisticsPageModel (AppController app, INavigationService<IRxnPageModel> nav) : base (app, nav)
        {
            PageTitle = "Monthly Statistics";
        }

	    private IEnumerable<MatterTimesheetStatistic> _matterTimeslips;
        /// <summary>
        /// Captured in ShowLongRunning and used by every total branch; the cells and UnitsTitle
        /// read the setting directly instead.
        /// </summary>
        private TimeMode _mode;
	    /// <summary>
	    /// Resets the totals to zero in the current capture mode, giving "0 Units" or "0:00", and
	    /// the fee total to the currency symbol followed by 0. The month is formatted as the full
	    /// month name and a four-digit year in the current culture.
	    /// </summary>
	    public void Configure(Cfg cfg) {
		    HasMoreMatters = false;
		    ListTotal = (_app.Settings.TimeCaptureMode == TimeMode.Units) ? "0 Units" : "0:00";
		    ListTotalFees = "{0}0".FormatWith(AppConst.CurrencySymbol);

            MonthName = cfg.StartDate.ToString("MMMM yyyy");
		    StartDate = cfg.StartDate;

		    _matterTimeslips = cfg.MatterTimeslips;
		    StatType = cfg.StatType;
	    }

        /// <summary>
        /// Raises IsLoading before the base show; ShowLongRunning and the reply handler set it back
        /// to false.
        /// </summary>
        public override IDisposable Show ()
        {
            IsLoading = true;
            return base.Show ();
        }

        public override IObservable<IDisposable> ShowLongRunning ()
        {
			UnitsTitle = _app.Settings.TimeCaptureMode.ToString ();
			// Non-chargeable statistics never show the fee total, even for users allowed to see
			// fees, so that case leaves the fee text from Configure untouched.
			ShowFees = _app.User.ShowFees && (StatType != StatisticsType.NonChargeable);
            // Stored before SetupStats runs, because every total branch there tests _mode.
            _mode = _app.Settings.TimeCaptureMode;
            var onHide = new CompositeDisposable ();
			// onHide owns every subscription made in SetupStats. It is handed back, so hiding the
			// page disposes it and ends the refresh reaction and the result handler.
			SetupStats (onHide);
			// Loading ends once the totals are seeded from the supplied statistics, without
			// waiting for the server reply; the returned observable yields onHide once.
			IsLoading = false;
            return Observable.Return<IDisposable> (onHide);
        }

	    private void SetupStats (CompositeDisposable onHide)
        {
            // ToList materialises the input once for the several sums below; a null input becomes
            // an empty list, so each sum is zero.
            var stats = (_matterTimeslips?.ToList() ?? new List<MatterTimesheetStatistic>());

	        // Mirrors the reply handler but filters no matters out. Each case also sends an
	        // analytics event carrying the kind and the user's tenant id.
	        switch (StatType) {
		        case (StatisticsType.Total):
                    Analytics.TrackEvent("View Month Statistics", new Dictionary<string, string> {{"Type", "Total"}, { "Tenant", _app.User.TenantId }});
			        ListTotalTitle = "Monthly Summary";
			        // Example: FeeValue 1200.4 and 300 sum to 1500.4, which "N0" rounds and groups
			        // to 1,500 in a comma-grouping culture, shown after the currency symbol.
			        if (ShowFees) {
				        ListTotalFees = "{0}{1}".FormatWith (AppConst.CurrencySymbol,
					        stats.Sum (m => m.FeeValue).Value.ToString ("N0"));
			        }
					// Units example: TotalUnits of 3 and 5 give "8 units". In time mode the
					// durations are summed from zero, so 1:30 and 2:45 give 4:15 before
					// formatting.
					if (_mode == TimeMode.Units) {
						ListTotal = "{0} units".FormatWith (stats.Sum (m => m.TotalUnits));
					} else {
						ListTotal = AppConst.FormatTimespanAsLongHours (
							stats.Aggregate (TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.TotalDuration.Value));
					}
				    break;
		        case (StatisticsType.NonChargeable):
                    Analytics.TrackEvent("View Month Statistics", new Dictionary<string, string> {{"Type", "NonChargeable"}, { "Tenant", _app.User.TenantId }});
                    ListTotalTitle = "Non Chargeable";
					if (_mode == TimeMode.Units) {
						ListTotal = "{0} units".FormatWith (stats.Sum (m => m.NonChargeableUnits));
					} else {
						ListTotal = AppConst.FormatTimespanAsLongHours (
							stats.Aggregate (TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.NonChargeableDuration.Value));
					}
				    break;
		        case (StatisticsType.Chargeable):
                    Analytics.TrackEvent("View Month Statistics", new Dictionary<string, string> {{"Type", "Chargeable"}, { "Tenant", _app.User.TenantId }});
                    ListTotalTitle = "Chargeable";
			        if (ShowFees) {
				        ListTotalFees = "{0}{1}".FormatWith (AppConst.CurrencySymbol,
					        stats.Sum (m => m.FeeValue).Value.ToString ("N0"));
			        }
					if (_mode == TimeMode.Units) {
						ListTotal = "{0} units".FormatWith (stats.Sum (m => m.ChargeableUnits));
					} else {
						ListTotal = AppConst.FormatTimespanAsLongHours (
							stats.Aggregate (TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.ChargeableDuration.Value));
					}
				    break;
                }

            // A unit sum of exactly 1 formats as "1 units", so that text is rewritten to the
            // singular here.
            if (ListTotal == "1 units")
                ListTotal = "1 unit";

				// Starts the list empty, so no cells appear until the first reply arrives.
				MatterItems = new ObservableCollectionFast<MatterMonthCellModel> ();
                // When the IsLookingUpMatters reaction fires with true, the list is swapped for a
                // new empty collection and the month is requested again. The reply handler resets
                // the flag to false, so a later true can trigger another lookup. The subscription
                // is added to onHide.
                this.OnReaction(p => p.IsLookingUpMatters, true).Do(_ => {
                    MatterItems = new ObservableCollectionFast<MatterMonthCellModel>();
                    _app.Timesheet.LookupMatterStatistics(StartDate, StartDate.GetLastDayOfMonth());
                }).Until(this.OnError).DisposedBy(onHide);


	            // Only MatterStatisticsQuery results on the shared timesheet stream reach this
	            // handler, and the cast inside relies on that filter.
	            _app.Timesheet.TimesheetSubscription.Where (s => s is MatterStatisticsQuery)
		                .UpdateUIWith (r => {
			                IsLoading = false;
			                // We'll do the filtering on the client for now.  Maybe move it to server later if this is too slow in markets with lots of matters
			                var matterStats = ((MatterStatisticsQuery)r).MatterTimesheetStatistics.MatterStatistics.ToArray ();

			                // Unlike the seeding step, the chargeable and non-chargeable cases
			                // drop matters before summing, so the totals cover the same matters as
			                // the list.
			                switch (StatType) {
				                case (StatisticsType.Total):
					                if (ShowFees) {
						                ListTotalFees = "{0}{1}".FormatWith (AppConst.CurrencySymbol,
							                matterStats.Sum (m => m.FeeValue).Value.ToString ("N0"));
					                }
									if (_mode == TimeMode.Units) {
										ListTotal = "{0} units".FormatWith (matterStats.Sum (m => m.TotalUnits));
									} else {
										ListTotal = AppConst.FormatTimespanAsLongHours (
											matterStats.Aggregate (TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.TotalDuration.Value));
									}
						            break;
				                case (StatisticsType.NonChargeable):
					                // The filter tests units even in time mode. A matter whose
					                // non-chargeable units are null or 0 is dropped, along with
					                // any duration it has.
					                matterStats = matterStats.Where (s => s.NonChargeableUnits.GetValueOrDefault () != 0).ToArray ();
									if (_mode == TimeMode.Units) {
										ListTotal = "{0} units".FormatWith (matterStats.Sum (m => m.NonChargeableUnits));
									} else {
										ListTotal = AppConst.FormatTimespanAsLongHours (
											matterStats.Aggregate (TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.NonChargeableDuration.Value));
									}
						            break;
				                case (StatisticsType.Chargeable):
					                // After this filter, the chargeable fee total sums only the
					                // remaining matters, while the Total case sums fees over every
					                // matter in the reply.
					                matterStats = matterStats.Where (s => s.ChargeableUnits.GetValueOrDefault () != 0).ToArray ();
					                if (ShowFees) {
						                ListTotalFees = "{0}{1}".FormatWith (AppConst.CurrencySymbol,
							                matterStats.Sum (m => m.FeeValue).Value.ToString ("N0"));
					                }
									if (_mode == TimeMode.Units) {
										ListTotal = "{0} units".FormatWith (matterStats.Sum (m => m.ChargeableUnits));
									} else {
										ListTotal = AppConst.FormatTimespanAsLongHours (
											matterStats.Aggregate (TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.ChargeableDuration.Value));
									}
						            break;
					                }

			                // Cleared in place, so the instance set at setup or by the last
			                // re-lookup is reused. The totals above were already computed, so a
			                // cell skipped as empty below still counts in them.
			                MatterItems.Clear ();
			                foreach (var mas in matterStats) {
				                var cell = new MatterMonthCellModel (mas, _app.Settings.TimeCaptureMode, StatType,
					                AppConst.CurrencySymbol, ShowFees);

				                // Cells that report IsEmpty are left out of the list only.
				                if (cell.IsEmpty)
					                continue;

				                MatterItems.Add(cell);
			                }


                            if (ListTotal == "1 units")
                                ListTotal = "1 unit";

                            // Resetting the flag after every reply lets the reaction in SetupStats
                            // start a new lookup when the flag is next set to true.
                            IsLookingUpMatters = false;
                        })
		                .Until (this.OnError).DisposedBy (onHide);

            // The month is asked for once the reply's subscription is in place, so the reply
            // cannot arrive before it and leave the list empty.
            _app.Timesheet.LookupMatterStatistics (StartDate, StartDate.GetLastDayOfMonth());
        }

		/// <summary>
		/// Repeats the reaction's steps from SetupStats: it replaces the list with an empty
		/// collection and requests StartDate through the last day of that month.
		/// </summary>
		void IsLookingUpMattersSubscription (bool _)
        {
            MatterItems = new ObservableCollectionFast<MatterMonthCellModel>();
            _app.Timesheet.LookupMatterStatistics(StartDate, StartDate.GetLastDayOfMonth());
        }

        /// <summary>
        /// Runs the same computation as the inline reply handler in SetupStats: totals by kind,
        /// non-empty cells, the singular unit text and the flag reset. It casts its argument to
        /// MatterStatisticsQuery without a check of its own.
        /// </summary>
        void OnStatisticsRetrieved (IGraphObject r)
        {
            IsLoading = false;
            // We'll do the filtering on the client for now.  Maybe move it to server later if this is too slow in markets with lots of matters
            var matterStats = ((MatterStatisticsQuery)r).MatterTimesheetStatistics.MatterStatistics.ToArray ();

            switch (StatType) {
                case (StatisticsType.Total):
                    if (ShowFees) {
                        ListTotalFees = "{0}{1}".FormatWith (AppConst.CurrencySymbol,
                            matterStats.Sum (m => m.FeeValue).Value.ToString ("N0"));
                    }
                    if (_mode == TimeMode.Units) {
                        ListTotal = "{0} units".FormatWith (matterStats.Sum (m => m.TotalUnits));
                    }
                    else {
                        ListTotal = AppConst.FormatTimespanAsLongHours (
                            matterStats.Aggregate (TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.TotalDuration.Value));
                    }
                    break;
                case (StatisticsType.NonChargeable):
                    // As in the inline handler, matters with null or zero non-chargeable units are
                    // dropped before both the total and the list are built.
                    matterStats = matterStats.Where (s => s.NonChargeableUnits.GetValueOrDefault () != 0).ToArray ();
                    if (_mode == TimeMode.Units) {
                        ListTotal = "{0} units".FormatWith (matterStats.Sum (m => m.NonChargeableUnits));
                    }
                    else {
                        ListTotal = AppConst.FormatTimespanAsLongHours (
                            matterStats.Aggregate (TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.NonChargeableDuration.Value));
                    }
                    break;
                case (StatisticsType.Chargeable):
                    // Here the chargeable fee total is summed after filtering, unlike the Total
                    // case, which sums fees over every matter.
                    matterStats = matterStats.Where (s => s.ChargeableUnits.GetValueOrDefault () != 0).ToArray ();
                    if (ShowFees) {
                        ListTotalFees = "{0}{1}".FormatWith (AppConst.CurrencySymbol,
                            matterStats.Sum (m => m.FeeValue).Value.ToString ("N0"));
                    }
                    if (_mode == TimeMode.Units) {
                        ListTotal = "{0} units".FormatWith (matterStats.Sum (m => m.ChargeableUnits));
                    }
                    else {
                        ListTotal = AppConst.FormatTimespanAsLongHours (
                            matterStats.Aggregate (TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.ChargeableDuration.Value));
                    }
                    break;
            }

            // Existing cells are removed from the current collection rather than replacing it, so
            // this needs MatterItems to be non-null, as SetupStats ensures.
            MatterItems.Clear ();
            foreach (var mas in matterStats) {
                var cell = new MatterMonthCellModel (mas, _app.Settings.TimeCaptureMode, StatType,
                    AppConst.CurrencySymbol, ShowFees);

                if (cell.IsEmpty)
                    continue;

                MatterItems.Add(cell);
            }


            // Applied after the list is built; in time mode the formatted duration does not
            // contain the "units" text.
            if (ListTotal == "1 units")
                ListTotal = "1 unit";

            // Lets a later true value of IsLookingUpMatters start another lookup through the
            // reaction.
            IsLookingUpMatters = false;
        }
    }
}
