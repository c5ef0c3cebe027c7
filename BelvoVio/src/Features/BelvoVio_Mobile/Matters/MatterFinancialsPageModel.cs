/*
 * Shows one matter's financial figures and a chart comparing estimated costs with billed time and
 * fees. Configure supplies the matter id and summary, so it must run before WillAppear, which
 * skips loading while the id is still zero. WillAppear rebuilds the phone and email commands, then
 * subscribes to the matter by id. Each non-null update fills the formatted string properties, sets
 * OverEstimate and rebuilds the chart. The subscription is tied to OnError and disposed with
 * OnHide.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Extensions;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet.PhoneCallTimer;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Result;
using Xamarin.Forms;
using BelvoVio.Features.Timesheet.Timeslip;
using System.Collections.Generic;
using OxyPlot.Series;
using OxyPlot.Axes;
using OxyPlot;
using BelvoVio.Controls;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Navigation;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    /// <summary>
    /// Each field below backs a property whose setter raises PropertyChanged only when the value
    /// really changes.
    /// </summary>
    public class MatterFinancialsPageModel : OutputViewModel, IViewModelWithCfg<MatterDetailsCfg>
    {
        private string currencySymbol;
        private string debtorsBalance;
        private string trustBalance;
        private string unbilledTimeFees;
        private string unbilledDisbursements;
        private string billedTimeFees;
        private string billedDisbursements;
        private string estimatedCosts;
        private string costAgreementReceieved;
        private GraphQL.Client.Models.Matter.Matter matter;
        private MatterFinancial financial;
        private MatterSummary summary;
        private PlotModel graph;
        private int matterId;
        private bool showFinancials;
        private bool showStaff;
        private bool overEstimate;

        public MatterFinancialsPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Financials";
        }

        /// <summary>
        /// Sets IsLoading so the page shows as loading until the first subscription update in
        /// WillAppear clears it.
        /// </summary>
        public void Configure(MatterDetailsCfg cfg)
        {
            this.MatterId = cfg.MatterSummary.Id;
            this.CurrencySymbol = AppConst.CurrencySymbol;
            Summary = cfg.MatterSummary;
            IsLoading = true;
        }

        public string CurrencySymbol
        {
            get { return currencySymbol; }
            set
            {
                // Ordinal comparison means a repeated update with the same formatted text raises
                // no PropertyChanged. The other string setters follow the same pattern.
                if (string.Equals(currencySymbol, value, StringComparison.Ordinal)) return;
                currencySymbol = value;
                OnPropertyChanged();
            }
        }

        public string DebtorsBalance
        {
            get { return debtorsBalance; }
            set
            {
                if (string.Equals(debtorsBalance, value, StringComparison.Ordinal)) return;
                debtorsBalance = value;
                OnPropertyChanged();
            }
        }

        public string TrustBalance
        {
            get { return trustBalance; }
            set
            {
                if (string.Equals(trustBalance, value, StringComparison.Ordinal)) return;
                trustBalance = value;
                OnPropertyChanged();
            }
        }

        public string UnbilledTimeFees
        {
            get { return unbilledTimeFees; }
            set
            {
                if (string.Equals(unbilledTimeFees, value, StringComparison.Ordinal)) return;
                unbilledTimeFees = value;
                OnPropertyChanged();
            }
        }

        public string UnbilledDisbursements
        {
            get { return unbilledDisbursements; }
            set
            {
                if (string.Equals(unbilledDisbursements, value, StringComparison.Ordinal)) return;
                unbilledDisbursements = value;
                OnPropertyChanged();
            }
        }

        public string BilledTimeFees
        {
            get { return billedTimeFees; }
            set
            {
                if (string.Equals(billedTimeFees, value, StringComparison.Ordinal)) return;
                billedTimeFees = value;
                OnPropertyChanged();
            }
        }

        public string BilledDisbursements
        {
            get { return billedDisbursements; }
            set
            {
                if (string.Equals(billedDisbursements, value, StringComparison.Ordinal)) return;
                billedDisbursements = value;
                OnPropertyChanged();
            }
        }

        public string EstimatedCosts
        {
            get { return estimatedCosts; }
            set
            {
                if (string.Equals(estimatedCosts, value, StringComparison.Ordinal)) return;
                estimatedCosts = value;
                OnPropertyChanged();
            }
        }

        public string CostAgreementReceieved
        {
            get { return costAgreementReceieved; }
            set
            {
                if (string.Equals(costAgreementReceieved, value, StringComparison.Ordinal)) return;
                costAgreementReceieved = value;
                OnPropertyChanged();
            }
        }

        public GraphQL.Client.Models.Matter.Matter Matter
        {
            get { return matter; }
            set
            {
                // object.Equals compares by reference unless the model type overrides Equals, so a
                // freshly fetched object counts as a change.
                if (Equals(matter, value)) return;
                matter = value;
                OnPropertyChanged();
            }
        }

        public MatterFinancial Financial
        {
            get { return financial; }
            set
            {
                if (Equals(financial, value)) return;
                financial = value;
                OnPropertyChanged();
            }
        }

        public MatterSummary Summary
        {
            get { return summary; }
            set
            {
                if (Equals(summary, value)) return;
                summary = value;
                OnPropertyChanged();
            }
        }

        public PlotModel Graph
        {
            get { return graph; }
            set
            {
                if (Equals(graph, value)) return;
                graph = value;
                OnPropertyChanged();
            }
        }

        public int MatterId
        {
            get { return matterId; }
            set
            {
                if (matterId == value) return;
                matterId = value;
                OnPropertyChanged();
            }
        }

        public bool ShowFinancials
        {
            get { return showFinancials; }
            set
            {
                if (showFinancials == value) return;
                showFinancials = value;
                OnPropertyChanged();
            }
        }

        public bool ShowStaff
        {
            get { return showStaff; }
            set
            {
                if (showStaff == value) return;
                showStaff = value;
                OnPropertyChanged();
            }
        }

        public bool OverEstimate
        {
            get { return overEstimate; }
            set
            {
                if (overEstimate == value) return;
                overEstimate = value;
                // EstimateColor has no backing field and is computed from OverEstimate, so its
                // change is raised here.
                OnPropertyChanged("EstimateColor");
                OnPropertyChanged();
            }
        }

        public Color EstimateColor
        {
            get
            {
                return this.OverEstimate ? Color.Red : Color.Black;
            }
        }

        private ICommand phoneCommand;
        public ICommand PhoneCommand
        {
            get { return phoneCommand; }
            set
            {
                if (Equals(phoneCommand, value)) return;
                phoneCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand emailCommand;

        public ICommand EmailCommand
        {
            get { return emailCommand; }
            set
            {
                if (Equals(emailCommand, value)) return;
                emailCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Publishes navigation to the summary page and records an analytics event tagged with the
        /// user's tenant id.
        /// </summary>
        public void SwapToTab()
        {
            _publish(new NavigationEvent { ToPage = nameof(MatterSummaryPageModel) });
            Analytics.TrackEvent("View Matter Summary", new Dictionary<string, string> { { "Tenant", _app.User.TenantId } });

        }

        /// <summary>
        /// The commands are rebuilt on every appearance, and each one captures this page's Summary
        /// and Matter when it runs.
        /// </summary>
        public override void WillAppear()
        {
            IsLoading = true;
            PhoneCommand = _publish.OnExecute((object phoneNumber) =>
            {
                // A command parameter that is not a string becomes a null number here.
                var number = phoneNumber as string;
                return _nav.Push<PhoneCallTimerTabbedPageModel, PhoneCallTimerTabbedPageModel.Cfg>(new PhoneCallTimerTabbedPageModel.Cfg { PhoneNumber = number, Matter = this.Summary });
            });

            EmailCommand = new Command(input =>
            {
                var email = input as string;
                // Captured when the command runs, so the elapsed time measured in the callback
                // covers the time spent in the email composer.
                var startDate = DateTime.Now;

                email.SendEmail($"{Matter?.Title} [{Matter?.FileNumber}]", () =>
                {
                    // No timeslip is offered when the app version is the Connect variant.
                    if (AppConst.AppVersion.IsConnect()) { return; }

                    // Example: the command runs at 10:00:00 and the callback at 10:04:30, giving
                    // TimeWorked of 4 minutes 30 seconds. Duration below reads the clock again, so
                    // it can be slightly later.
                    var newTimeslip = new TimeslipSummary { ItemDate = DateTime.Today, TimeWorked = DateTime.Now - startDate }.AssociateMatter(this.Summary);
                    _publish(_nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg
                    {
                        Activity = _app.Settings.EmailDefaultActivity?.StringValue,
                        Duration = DateTime.Now - startDate,
                        Timeslip = newTimeslip,
                        CanEditActivity = true,
                        CanChangeDate = true,
                        IsCreateMode = true,
                        Notes = $"Email to {email}",
                        Matter = this.Summary,
                        ShouldToastValidationWarning = false
                    })
                    );
                });
            });

            // With no id, the commands exist but nothing loads, and IsLoading stays true.
            if (MatterId == 0)
            {
                return;
            }

            _app.Matter.GetFilenumberSubscription(MatterId, OnHide)
                .UpdateUIWith(m =>
                {
                    // A null update is ignored and the previous figures stay shown.
                    if (m == null) return;
                    Matter = m;
                    this.Financial = Matter.Financials;
                    // If Financials is null, the old strings and graph are kept, but loading still
                    // ends below.
                    if (Financial != null)
                    {
                        // An estimate of zero counts as no estimate, so it is never exceeded.
                        // Example: estimate 10,000 and billed 12,500 give true, and the estimate
                        // shows red.
                        this.OverEstimate = Financial.EstimatedCosts != 0 && Financial.EstimatedCosts < Financial.BilledTimeAndFees;
                        // The pattern puts argument 1, the currency symbol, before argument 0. N0
                        // rounds to a whole number with the current culture's group separators.
                        // Example: 1234.56 with "$" gives "$1,235" under an en-US culture.
                        DebtorsBalance = "{1}{0}".FormatWith(Financial.BalanceDue.ToString("N0"), CurrencySymbol);
                        TrustBalance = "{1}{0}".FormatWith(Financial.TrustGeneralBalance.ToString("N0"), CurrencySymbol);
                        UnbilledTimeFees = "{1}{0}".FormatWith(Financial.UnbilledTimeAndFees.ToString("N0"), CurrencySymbol);
                        // Unbilled disbursements are the sum of the unbilled anticipated payments
                        // and the unbilled office payments.
                        UnbilledDisbursements = "{1}{0}".FormatWith((Financial.UnbilledAnticipatedPayments + Financial.UnbilledOfficePayments).ToString("N0"),
                            CurrencySymbol);
                        BilledTimeFees = "{1}{0}".FormatWith(Financial.BilledTimeAndFees.ToString("N0"), CurrencySymbol);
                        BilledDisbursements = "{1}{0}".FormatWith(Financial.BilledCostsAndPayments.ToString("N0"), CurrencySymbol);
                        EstimatedCosts = "{1}{0}".FormatWith(Financial.EstimatedCosts.ToString("N0"), CurrencySymbol);
                        // The date shows as a two-digit day, an abbreviated month name and a
                        // four-digit year. A missing date gives an empty string.
                        CostAgreementReceieved = Financial.CostAgreementReceived?.ToString("dd MMM yyyy") ?? "";
                        // The chart becomes null when both amounts are zero.
                        Graph = CreateBarChart(Financial.EstimatedCosts, Financial.BilledTimeAndFees);
                    }
                    IsLoading = false;
                })
                .Until(OnError)
                .DisposedBy(OnHide);
        }

        /// <summary>
        /// Xamarin colour channels run from 0 to 1. Scaling by 255 truncates, and the channels are
        /// written in the #AARRGGBB order that OxyColor.Parse reads. Example: A=1, R=1, G=0.5, B=0
        /// gives 255, 255, 127, 0 and the string "#FFFF7F00".
        /// </summary>
        private string ColorToOxyplotString(Color color)
        {
            var R = (int)(color.R * 255);
            var G = (int)(color.G * 255);
            var B = (int)(color.B * 255);
            var A = (int)(color.A * 255);
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);

        }

        /// <summary>
        /// Builds two single-bar series that share one unnamed category, giving one bar for the
        /// estimate and one for the billed amount.
        /// </summary>
        private PlotModel CreateBarChart(decimal estimate, decimal billed)
        {
            // With nothing to compare, no chart is built, and Graph is cleared to null.
            if (estimate == 0 && billed == 0) { return null; }

            var model = new PlotModel
            {
                Title = "Fees vs. Estimates",
                IsLegendVisible = false
            };

            var seriesEstimate = new BarSeries
            {
                LabelPlacement = LabelPlacement.Base,
                LabelFormatString = "Estimated Fees",
            };
            var itemEstimate = new List<BarItem>
            {
                new BarItem( (double)estimate, -1)
                {
                    Color = OxyColor.Parse( ColorToOxyplotString(AppConst.ButtonGreen) )
                },
            };

            // The list only holds the item, and its single element is added to the series.
            seriesEstimate.Items.Add(itemEstimate[0]);

            var seriesBilled = new BarSeries
            {
                LabelPlacement = LabelPlacement.Base,
                LabelFormatString = "Billed Time & Fees",
            };

            var itemActual = new List<BarItem>
            {
                new BarItem( (double)billed, -1)
                {
                    Color = OxyColor.Parse( ColorToOxyplotString(AppConst.ButtonYellow) )
                },
            };

            seriesBilled.Items.Add(itemActual[0]);

            // A category axis placed on the left makes the bars horizontal. Zoom and pan are off
            // so the layout stays fixed.
            var categoryAxis = new CategoryAxis
            {
                Position = AxisPosition.Left,
                IsZoomEnabled = false,
                IsPanEnabled = false,
            };
            // One empty label supplies the single category that both series share.
            categoryAxis.Labels.Add("");
            // The axis ends at the larger amount, and MajorStep splits it into about four
            // intervals, rounded up. Example: estimate 10,000 and billed 12,500 give a maximum of
            // 12,500 and a step of 3,125. A maximum of 1,001 gives a step of 251.
            var valueAxis = new LinearAxis
            {
                Title = "Amount (" + AppConst.CurrencySymbol + ")",
                Position = AxisPosition.Bottom,
                MinimumPadding = 0.0,
                AbsoluteMinimum = 0,
                Maximum = (double)Math.Max(estimate, billed),
                MajorStep = Math.Ceiling((double)Math.Max(estimate, billed) / 4),
            };

          
            // The order in which the series are added sets the order of the two bars within the
            // shared category.
            model.Series.Add(seriesBilled);
            model.Series.Add(seriesEstimate);


            model.Axes.Add(categoryAxis);
            model.Axes.Add(valueAxis);
            return model;
        }
    }
}
