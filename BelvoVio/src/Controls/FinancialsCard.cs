/*
 * Renders a financial summary as a two-column grid of labels, captions on the left and currency
 * amounts on the right. The constructor subscribes to changes of CurrentFinancials on the UI
 * scheduler and hands each new value to OnCurrentChanged. That method discards the existing rows
 * and children and rebuilds them from the new value. A shared row counter places each caption and
 * its amount on the same row. Trust rows with a zero balance are left out, IsForMatter decides
 * whether the billed and estimated sections appear, and only a MatterFinancial adds a billing
 * method row.
 */
using System;
using System.Reactive.Linq;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using Xamarin.Forms;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
namespace BelvoVio.Controls {
	/// <summary>Financials card.</summary>
	public class FinancialsCard : Grid {

		/// <summary> The current financials. </summary>
		public Financial CurrentFinancials {
			get { return (Financial)GetValue(CurrentFinancialsProperty); }
			set {
				// Returns early when the new value equals the current one by ==, so reassigning
				// the same object neither stores it again nor raises a change notification.
				if (CurrentFinancials == value) return;
				SetValue(CurrentFinancialsProperty, value);
				OnPropertyChanged(nameof(CurrentFinancials));
			}
		}

		/// <summary> The current financials property. </summary>
		public static readonly BindableProperty CurrentFinancialsProperty = BindableProperty.Create<FinancialsCard, Financial>(
			p => p.CurrentFinancials, default(Financial));

		/// <summary>
		/// Defaults to true; when false, OnCurrentChanged stops after the trust section and leaves
		/// out the Billed and Estimated Fees rows.
		/// </summary>
		public bool IsForMatter {
			get { return (bool)GetValue(IsForMatterProperty); }
			set {
				if (IsForMatter == value) return;
				SetValue(IsForMatterProperty, value);
				OnPropertyChanged(nameof(IsForMatter));
			}
		}

		public static readonly BindableProperty IsForMatterProperty = BindableProperty.Create<FinancialsCard, bool>(
			p => p.IsForMatter, true);

		/// <summary>
		/// Read from AppConst on every access, so each rebuild uses whatever symbol is current at
		/// that moment.
		/// </summary>
		private string _CurrencySymbol => AppConst.CurrencySymbol;

		void OnCurrentChanged(Financial current) {

			// A null value returns before anything is cleared, so the card keeps showing the last
			// non-null financials.
			if (current == null) return;

			// Both children and row definitions are cleared so that a rebuild replaces the
			// previous layout instead of adding to it.
			Children.Clear();
			RowDefinitions.Clear();

			// Next free row index. A caption that fills a row alone uses Row(n++). A caption
			// paired with an amount uses Row(n), and its amount label uses Row(n++), so both share
			// one row before the counter moves on.
			var n = 0;

			RowDefinitions.Add(new RowDefinition {
				Height = GridLength.Auto
			});

			var legend = new Label {
				Text = "Unbilled",
				Style = AppConst.Bold,
				FontAttributes = FontAttributes.Bold,
				Margin = new Thickness(0, 8, 0, 5)
			}.Row(n++);

			Children.Add(legend);

			RowDefinitions.Add(new RowDefinition {
				Height = GridLength.Auto
			});

			legend = new Label {
				Text = "Time & Fees",
				FontAttributes = FontAttributes.Italic,
				Margin = new Thickness(10, 0, 0, 3)
			}.Row(n);

			Label contents;

			Children.Add(legend);
			// "{1}{0}" puts the currency symbol before the amount. "N0" gives a grouped whole
			// number, so under an en-US culture 12345.6 shows as 12,346.
			Children.Add(contents = new Label {
				HorizontalOptions = LayoutOptions.End,
				HorizontalTextAlignment = TextAlignment.End,
				// ReSharper disable once RedundantStringFormatCall
				Text = "{1}{0}".FormatWith(current.UnbilledTimeAndFees.ToString("N0"), _CurrencySymbol),
				Style = AppConst.Light
			}.Row(n++).Column(1));

			RowDefinitions.Add(new RowDefinition {
				Height = GridLength.Auto
			});

			legend = new Label {
				Text = "Disbursements",
				FontAttributes = FontAttributes.Italic,
				Margin = new Thickness(10, 0, 0, 3)
			}.Row(n);

			Children.Add(legend);
			Children.Add(contents = new Label {
			    HorizontalOptions = LayoutOptions.End,
				HorizontalTextAlignment = TextAlignment.End,
                // ReSharper disable once RedundantStringFormatCall
                Text = "{1}{0}".FormatWith((current.UnbilledAnticipatedPayments
					+ current.UnbilledOfficePayments).ToString("N0"), _CurrencySymbol),
				Style = AppConst.Light

			}.Row(n++).Column(1));

			RowDefinitions.Add(new RowDefinition {
				Height = GridLength.Auto
			});

			// Worked rows: Unbilled is 0, Time & Fees is 1, Disbursements is 2, and this row is 3.
			// Trust Funds follows at 4 and Trust Balance at 5.
			legend = new Label {
				Text = "Debtors Balance",
				Style = AppConst.Bold,
				FontAttributes = FontAttributes.Bold
			}.Row(n);

			Children.Add(legend);
			Children.Add(contents = new Label {
				HorizontalOptions = LayoutOptions.End,
				HorizontalTextAlignment = TextAlignment.End,
                // ReSharper disable once RedundantStringFormatCall
                Text = "{1}{0}".FormatWith(current.BalanceDue.ToString("N0"), _CurrencySymbol),
				Style = AppConst.Light,
				Margin = new Thickness(0, 0, 0, 5)

			}.Row(n++).Column(1));


			RowDefinitions.Add(new RowDefinition {
				Height = GridLength.Auto
			});

			legend = new Label {
				Text = "Trust Funds",
				Style = AppConst.Bold,
				FontAttributes = FontAttributes.Bold,
				Margin = new Thickness(0, 0, 0, 5)
			}.Row(n++);

			Children.Add(legend);

			RowDefinitions.Add(new RowDefinition {
				Height = GridLength.Auto
			});

			legend = new Label {
				Text = "Trust Balance",
				FontAttributes = FontAttributes.Italic,
				Margin = new Thickness(10, 0, 0, 3)
			}.Row(n);

			Children.Add(legend);
			Children.Add(contents = new Label {
				HorizontalTextAlignment = TextAlignment.End,
				HorizontalOptions = LayoutOptions.End,
                // ReSharper disable once RedundantStringFormatCall
                Text = "{1}{0}".FormatWith(current.TrustGeneralBalance.ToString("N0"), _CurrencySymbol),
				Style = AppConst.Light,

			}.Row(n++).Column(1));

			// Skipped when the balance is exactly zero. Because n only advances when a row is
			// added, the rows that follow stay contiguous with no empty gaps.
			if(current.TrustControlledMoneyBalance != 0) {

				RowDefinitions.Add(new RowDefinition {
					Height = GridLength.Auto
				});

				legend = new Label {
					Text = "Controlled Monies",
					FontAttributes = FontAttributes.Italic,
					Margin = new Thickness(10, 0, 0, 3)
				}.Row(n);

				Children.Add(legend);
				Children.Add(contents = new Label {
					HorizontalTextAlignment = TextAlignment.End,
					HorizontalOptions = LayoutOptions.End,
                    // ReSharper disable once RedundantStringFormatCall
                    Text = "{1}{0}".FormatWith(current.TrustControlledMoneyBalance.ToString("N0"), _CurrencySymbol),
					Style = AppConst.Light,

				}.Row(n++).Column(1));
			}

			// Same zero test as above. With both trust extras present, Controlled Monies takes row
			// 6 and Investments row 7, and any matter rows start at 8.
			if (current.TrustInvestmentBalance != 0) {

				RowDefinitions.Add(new RowDefinition {
					Height = GridLength.Auto
				});

				legend = new Label {
					Text = "Investments",
					FontAttributes = FontAttributes.Italic,
					Margin = new Thickness(10, 0, 0, 3)
				}.Row(n);

				Children.Add(legend);
				Children.Add(contents = new Label {
					HorizontalTextAlignment = TextAlignment.End,
					// ReSharper disable once RedundantStringFormatCall
					Text = "{1}{0}".FormatWith(current.TrustInvestmentBalance.ToString("N0"), _CurrencySymbol),
					Style = AppConst.Light,

				}.Row(n++).Column(1));
			}

			// Don't show estimated fees for contacts
			if (!IsForMatter) return;

			// From here on the rows are added only when IsForMatter is true.
			RowDefinitions.Add(new RowDefinition {
				Height = GridLength.Auto
			});

			legend = new Label {
				Text = "Billed",
				Style = AppConst.Bold,
				FontAttributes = FontAttributes.Bold,
				Margin = new Thickness(0, 0, 0, 5)
			}.Row(n++);

			Children.Add(legend);

			RowDefinitions.Add(new RowDefinition {
				Height = GridLength.Auto
			});

			legend = new Label {
				Text = "Time & Fees",
				FontAttributes = FontAttributes.Italic,
				Margin = new Thickness(10, 0, 0, 3)
			}.Row(n);

			Children.Add(legend);
			Children.Add(contents = new Label {
				HorizontalOptions = LayoutOptions.End,
				HorizontalTextAlignment = TextAlignment.End,
                // ReSharper disable once RedundantStringFormatCall
                Text = "{1}{0}".FormatWith(current.BilledTimeAndFees.ToString("N0"), _CurrencySymbol),
				Style = AppConst.Light
			}.Row(n++).Column(1));

			RowDefinitions.Add(new RowDefinition {
				Height = GridLength.Auto
			});

			legend = new Label {
				Text = "Disbursements",
				FontAttributes = FontAttributes.Italic,
				Margin = new Thickness(10, 0, 0, 3)
			}.Row(n);

			Children.Add(legend);
			Children.Add(contents = new Label {
				HorizontalOptions = LayoutOptions.End,
				HorizontalTextAlignment = TextAlignment.End,
                // ReSharper disable once RedundantStringFormatCall
                Text = "{1}{0}".FormatWith((current.BilledCostsAndPayments).ToString("N0"), _CurrencySymbol),
				Style = AppConst.Light
			}.Row(n++).Column(1));

			RowDefinitions.Add(new RowDefinition {
				Height = GridLength.Auto
			});

			// Estimated Fees is a bold caption with its own amount on the same row, unlike the
			// Billed header above, which fills a row alone.
			legend = new Label {
				Text = "Estimated Fees",
				Style = AppConst.Bold,
				FontAttributes = FontAttributes.Bold,
				Margin = new Thickness(0,5,0,5)
			}.Row(n);

			Children.Add(legend);
			Children.Add(contents = new Label {
				HorizontalOptions = LayoutOptions.End,
				HorizontalTextAlignment = TextAlignment.End,
                // ReSharper disable once RedundantStringFormatCall
                Text = "{1}{0}".FormatWith(current.EstimatedCosts.ToString("N0"), _CurrencySymbol),
				Style = AppConst.Light,
				Margin = new Thickness(0, 5, 0, 5)
			}.Row(n++).Column(1));

			// Any Financial that is not a MatterFinancial stops here, so only matter financials
			// can add the billing method row.
			if (!(current is MatterFinancial)) return;

			// The type test on the previous statement guarantees that this cast succeeds.
			var matterFinancial = (MatterFinancial) current;

			// Billing Method
			if (!matterFinancial.BillingMethod.IsNullOrWhitespace()) {

				// The row is added only when the billing method has visible text. Its value is
				// shown as given, not as a currency amount.
				RowDefinitions.Add(new RowDefinition {
					Height = GridLength.Auto
				});

				legend = new Label {
					Text = "Billing Method",
					Style = AppConst.Bold,
					FontAttributes = FontAttributes.Bold
				}.Row(n);

				Children.Add(legend);
				Children.Add(contents = new Label {
					Text = matterFinancial.BillingMethod,
					HorizontalTextAlignment = TextAlignment.End,
					Margin = new Thickness(0, 0, 0, 5),
					Style = AppConst.Light,
				}.Row(n++).Column(1));
			}

		}

		/// <summary>Initializes a new instance of the <see cref="T:BelvoVio.Controls.FinancialsCard"/> class.</summary>
		public FinancialsCard() {

			// The card fills and expands in both directions within its parent.
			VerticalOptions = LayoutOptions.FillAndExpand;
			HorizontalOptions = LayoutOptions.FillAndExpand;

			// Zero row spacing leaves vertical gaps to the label margins, and column spacing keeps
			// captions and amounts apart.
			RowSpacing = 0;
			ColumnSpacing = 5;

			// Passes each CurrentFinancials value, delivered on the UI scheduler, to
			// OnCurrentChanged. The children and rows are therefore rebuilt on the UI thread
			// whenever the bound value changes.
			this.OnReaction(p => p.CurrentFinancials, true, RxRvApp.UIScheduler).Do(OnCurrentChanged).Until();

		}
	}
}
