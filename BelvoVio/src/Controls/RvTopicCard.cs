/*
 * Renders a MatterTopic as a two-column grid of caption and value rows. The constructor subscribes
 * to changes of Topic on the UI scheduler, and each change calls BuildRows. BuildRows throws away
 * all earlier rows and children and rebuilds the grid: first an optional bold description spanning
 * both columns, then one row for each TopicData entry, with its label on the left and its
 * formatted value on the right.
 */
using MelnoMex.BelvoVio.Domain;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.Features.Composition;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Reactive;
using Xamarin.Forms;
using static MelnoMex.Common.Client.Reactive.RxnExtensions;
using static BelvoVio.Features.Composition.AppTheme;

namespace BelvoVio.Controls
{
	public class RvTopicCard : Grid
	{
		#region Properties

		public static readonly BindableProperty TopicProperty = BindableProperty.Create<RvTopicCard, MatterTopic>(p => p.Topic, null, BindingMode.OneWay);

		public MatterTopic Topic
		{
			get { return (MatterTopic)GetValue(TopicProperty); }
			set
			{
				if(Equals(Topic, value))
				{
					return;
				}

				SetValue(TopicProperty, value);
				OnPropertyChanged();
			}
		}

		private string _CurrencySymbol => AppConst.CurrencySymbol;

		#endregion

		public RvTopicCard()
		{
			VerticalOptions = LayoutOptions.FillAndExpand;
			HorizontalOptions = LayoutOptions.FillAndExpand;

			RowSpacing = 0;
			ColumnSpacing = 5;

			ColumnDefinitions.Add(new ColumnDefinition
			{ 
				Width = GridLength.Star
			});

			ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = GridLength.Star
			});

			this.OnReaction(p => p.Topic, false, RxRvApp.UIScheduler).Do(BuildRows).Until();
		}

		private void BuildRows(MatterTopic current)
		{
			// A null topic returns before anything is cleared, so the rows already built stay on
			// screen.
			if(current == null)
			{
				return;
			}

			RowDefinitions.Clear();
			Children.Clear();

			var index = 0;

			if(!string.IsNullOrWhiteSpace(current.Description))
			{
				RowDefinitions.Add(new RowDefinition
				{
					Height = GridLength.Auto
				});

				var descriptor = new Label
				{
					Style = AppConst.Bold,
					FontAttributes = FontAttributes.Bold,
					Text = current.Description,
					Margin = new Thickness(0, 0, 0, 5)
				};

				// The description gets no row setting, so it sits in row 0, and index then moves
				// past it. With a description and two entries, the entries land in rows 1 and 2.
				descriptor.SetValue(ColumnSpanProperty, 2);

				Children.Add(descriptor);
				index++;
			}

			// TopicData is enumerated directly, so it must not be null.
			foreach(var v in current.TopicData)
			{
				RowDefinitions.Add(new RowDefinition
				{
					Height = GridLength.Auto
				});

				var label = new Label()
				{
					FontAttributes = FontAttributes.Bold,
					Text = v.Label,
					Margin = new Thickness(5, 0, 0, 5)
				};

				label.SetValue(RowProperty, index);

				var value = v.StringValue;

				// When a date is present it replaces the string value. It is written as short
				// weekday, two-digit day, short month and four-digit year in the current culture.
				if(v.DateValue != null)
				{
					value = v.DateValue?.ToString("ddd dd MMM yyyy");
				}

				// Types 3 and 4 are shown as whole currency amounts, e.g. "1234.5" becomes the
				// symbol followed by "1,235" under a comma-grouping culture; a value that is null
				// or not numeric is shown as it is.
				if (((v.Type == 4) || (v.Type == 3)) && decimal.TryParse(value, out var amount))
				{
					value = amount.ToString("N0");
					value = $"{AppConst.CurrencySymbol}{value}";
				}

				var output = new Label
				{
					Text = value,
					Style = AppConst.Light,
					Margin = new Thickness(0, 0, 0, 5)
				};

				output.SetValue(RowProperty, index);
				output.SetValue(ColumnProperty, 1);

				Children.Add(label);
				Children.Add(output);
				index++;
			}
		}
	}
}
