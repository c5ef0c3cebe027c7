/*
 * A page model that lists charge rates (task codes for the Chambers source) for a timeslip and
 * lets the user pick one or enter a custom rate. Configure must run before Show, since Show passes
 * MatterId to the Pelvelia lookup. Show creates the two commands that publish user actions and
 * requests rates if none are shown yet. It also subscribes to the shared timesheet stream for
 * either kind of result. Results and search-filter changes both go through RenderChargeRates,
 * which deduplicates, caches and rebuilds the visible cells, so filtering never needs a new
 * request.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Interfaces.Client.Extensions;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using System.Windows.Input;
using BelvoVio.Component;
using BelvoVio.Helpers;
using BelvoVioApi.External;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public class SelectChargeRatePageModel : RxnViewModel, IViewModelWithCfg<SelectChargeRatePageModel.Cfg>
    {
        /// <summary>
        /// Values handed to Configure; both ids are nullable and are copied as they are.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public int? MatterId { get; set; }
            public int? ActivityId { get; set; }
        }

        private ObservableCollectionFast<ChargeRateCellModel> _chargeRateCells;

        public ObservableCollectionFast<ChargeRateCellModel> ChargeRateCells
        {
            get { return _chargeRateCells; }
            private set
            {
                if (Equals(ChargeRateCells, value)) return;
                _chargeRateCells = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Last deduplicated, unfiltered rate array, reused when only the search filter changes;
        /// null until the first result is rendered.
        /// </summary>
        private ChargeRate[] _chargeRatesCache;

        private string searchFilter;

        public string SearchFilter
        {
            get
            {
                return searchFilter;
            }
            set
            {
                if (string.Equals(searchFilter, value, StringComparison.Ordinal)) return;
                searchFilter = value;
                OnPropertyChanged();

            }
        }

        private string toolbarText;
        public string ToolbarText
        {
            get
            {
                return toolbarText;
            }
            private set
            {
                if (string.Equals(toolbarText, value, StringComparison.Ordinal)) return;
                toolbarText = value;
                OnPropertyChanged();
            }
        }

        private bool shouldShowFilterion;

        public bool ShouldShowFilterion
        {
            get
            {
                return shouldShowFilterion;
            }
            set
            {
                if (shouldShowFilterion == value) return;
                shouldShowFilterion = value;
                OnPropertyChanged();
            }
        }

        private bool isLookingUpActivities;

        public bool IsLookingUpActivities
        {
            get
            {
                return isLookingUpActivities;
            }
            set
            {
                if (isLookingUpActivities == value) return;
                isLookingUpActivities = value;
                OnPropertyChanged();
            }
        }

        private int? matterId;
        public int? MatterId
        {
            get
            {
                return matterId;
            }
            set
            {
                if (Equals(MatterId, value)) return;
                matterId = value;
                OnPropertyChanged();
            }
        }

        private int? activityId;
        public int? ActivityId
        {
            get
            {
                return activityId;
            }
            set
            {
                if (Equals(ActivityId, value)) return;
                activityId = value;
                OnPropertyChanged();
            }
        }

        private string placeholder;

        public string Placeholder
        {
            get
            {
                return placeholder;
            }
            set
            {
                if (string.Equals(placeholder, value, StringComparison.Ordinal)) return;
                placeholder = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// User action published when a listed rate is tapped, carrying that cell's ChargeRate.
        /// </summary>
        public class ChargeRateSelected : IUserAction
        {
            public ChargeRate ChargeRate { get; set; }
            public ChargeRateSelected(ChargeRate activity)
            {
                ChargeRate = activity;
            }
        }

        private string customChargeRateString;

        public string CustomChargeRateString
        {
            get
            {
                return customChargeRateString;
            }
            set
            {
                if (string.Equals(customChargeRateString, value, StringComparison.Ordinal)) return;
                customChargeRateString = value;
                OnPropertyChanged();
            }

        }


        /// <summary>
        /// User action published with the decimal parsed from CustomChargeRateString.
        /// </summary>
        public class CustomChargeRateSelected : IUserAction
        {
            public decimal ChargeRate { get; set; }
        }

        private bool forPE;
        public bool ForPE
        {
            get
            {
                return forPE;
            }
            set
            {
                if (forPE == value) return;
                forPE = value;
                OnPropertyChanged();
            }
        }


        private ICommand _chargeRateSelectedCommand;

        public ICommand ChargeRateSelectedCommand
        {
            get
            {
                return _chargeRateSelectedCommand;
            }
            private set
            {
                if (Equals(_chargeRateSelectedCommand, value)) return;
                _chargeRateSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _saveCustomChargeRateCommand;

        public ICommand SaveCustomChargeRate
        {
            get
            {
                return _saveCustomChargeRateCommand;
            }
            private set
            {
                if (Equals(_saveCustomChargeRateCommand, value)) return;
                _saveCustomChargeRateCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// When true, the next RenderChargeRates call leaves the list as it is; every call clears
        /// it again afterwards.
        /// </summary>
        private bool _stopRerender;

        public SelectChargeRatePageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            // The Chambers source names these task codes, and every other source calls them charge
            // rates.
            PageTitle = _app.Settings.SourceSystem == SourceSystemKeys.Chambers ? " Task Codes" : " Charge Rates";
            Placeholder = _app.Settings.SourceSystem == SourceSystemKeys.Chambers ? "Search Task Codes" : "Search Charge Rates";
            ShouldShowFilterion = true;
            ChargeRateCells = new ObservableCollectionFast<ChargeRateCellModel>();
            // True only for the Pelvelia source, the same source that Show uses to pick the PE
            // lookup.
            ForPE = _app.Settings.SourceSystem == SourceSystemKeys.Pelvelia;
        }

        /// <summary>
        /// Stores the ids on the bindable properties; call before Show so the PE lookup gets the
        /// right matter.
        /// </summary>
        public void Configure(Cfg cfg)
        {
            MatterId = cfg.MatterId;
            ActivityId = cfg.ActivityId;
        }

        /// <summary>
        /// Builds the commands again on every call and collects all subscriptions in one
        /// CompositeDisposable, so disposing the result stops filtering and result handling for
        /// this showing.
        /// </summary>
        public override IDisposable Show()
        {
            var disposable = new CompositeDisposable();

            // The command parameter is cast straight to ChargeRateCellModel, so it must be bound
            // to a cell of that type.
            ChargeRateSelectedCommand = _publish.OnExecute<IEvent>(activity => new ChargeRateSelected(((ChargeRateCellModel)activity).ChargeRate));

            SaveCustomChargeRate = _publish.OnExecute<CustomChargeRateSelected>(s =>
            {
                // The text is read when the command executes, so the value that is typed last is
                // the one that gets published.
                var chargeRate = CustomChargeRateString.AsDecimal();
                return new CustomChargeRateSelected { ChargeRate = chargeRate };
            });

            // Throttle waits for half a second without further changes, so typing quickly renders
            // once. Rendering uses the cache, so a filter change before any result arrives passes
            // null and nothing changes.
            this.OnReaction(x => x.SearchFilter) // when the search filter changes, refilter the charge rates
                .Throttle(TimeSpan.FromSeconds(0.5))
                .UpdateUIWith(_ => RenderChargeRates(_chargeRatesCache))
                .Until(OnError)
                .DisposedBy(disposable);

            if (!ChargeRateCells.AnyItems()) // only request charge rates if there were none previously
            {
                // The PE lookup is scoped to the configured matter, which may be null; the other
                // lookup takes no argument. Cells are only present when an earlier showing
                // rendered results, so returning to the page reuses them.
                if (_app.Settings.SourceSystem == SourceSystemKeys.Pelvelia)
                {
                    _app.Timesheet.LookupPEChargeRates(MatterId);
                }
                else
                {
                    _app.Timesheet.LookupChargeRates();
                }
            }

            // The timesheet subscription carries other query results too, so only ChargeRateQuery
            // results are rendered here.
            _app.Timesheet.TimesheetSubscription
                .Where(s => s is ChargeRateQuery)
                .UpdateUIWith(s =>
                {
                    var result = s as ChargeRateQuery;
                    RenderChargeRates(result?.ChargeCodes.ChargeCode.ToArray());
                }).Until(OnError).DisposedBy(disposable);

            _app.Timesheet.TimesheetSubscription
            .Where(s => s is PEChargeRateQuery)
            .UpdateUIWith(s =>
            {
                var result = s as PEChargeRateQuery;
                // PE rates are wrapped as ChargeRate objects so both sources share the same
                // dedupe, cache and filter path.
                RenderChargeRates(result?.PEChargeRates.PEChargeRate.Select(r => new ChargeRate(r)).ToArray());
            }).Until(OnError).DisposedBy(disposable);

            return disposable;
        }


        private void RenderChargeRates(ChargeRate[] chargeRates)
        {
            if (!_stopRerender)
            {
                if (chargeRates != null)
                {
                    // Keeps the first rate for each description, in order of first appearance; for
                    // descriptions A, B, A the result is the first A, then B.
                    chargeRates = chargeRates.GroupBy(a => a.Description).Select(a => a.FirstOrDefault()).ToArray();
                    // Caches the deduplicated list before filtering, so clearing the filter later
                    // can show every rate again.
                    _chargeRatesCache = chargeRates;
                    // With a non-empty filter, only rates whose Description matches it are turned
                    // into cells. Otherwise every cached rate gets a cell.
                    var filteredValues = SearchFilter.HasValue()
                        ? chargeRates.Filter(SearchFilter, o => o.Description).Select(o => new ChargeRateCellModel(o)).ToList()
                        : chargeRates.Select(o => new ChargeRateCellModel(o)).ToList();

                    // A new collection is assigned rather than the old one being mutated, so the
                    // setter raises PropertyChanged and the view rebinds.
                    ChargeRateCells = new ObservableCollectionFast<ChargeRateCellModel>(filteredValues);
                }
            }

            // Cleared outside the if, so a skipped render still allows the next one.
            _stopRerender = false;
        }
    }
}
