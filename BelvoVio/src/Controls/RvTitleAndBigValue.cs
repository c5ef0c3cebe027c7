/*
 * Builds a centred two-line display: a small bold caption taken from Key sits above a very large,
 * light value taken from Value. Both labels bind to the control itself and share the middle of
 * three rows, the caption pinned to the row's top and the value to its bottom. The outer star rows
 * split the leftover height equally, which centres the pair vertically.
 */
using System;
using System.Reactive.Concurrency;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Features.Composition;
using Xamarin.Forms;
using static MelnoMex.Common.Client.Reactive.RxnExtensions;
using static BelvoVio.Features.Composition.AppTheme;

namespace BelvoVio.Controls
{
	public class RvTitleAndBigValue : Grid
	{
		#region Properties

		// Base Data
		public static readonly BindableProperty KeyProperty = BindableProperty.Create<RvLegendWithValue, string>(p => p.Key, null, BindingMode.OneWay);

		public string Key
		{
			get { return (string)GetValue(KeyProperty); }
			set
			{
				if(string.Equals(Key, value))
				{
					return;
				}

				SetValue(KeyProperty, value);
				OnPropertyChanged();
			}
		}

		public static readonly BindableProperty ValueProperty = BindableProperty.Create<RvLegendWithValue, string>(p => p.Value, null, BindingMode.OneWay);

		public string Value
		{
			get { return (string)GetValue(ValueProperty); }
			set
			{
				if(string.Equals(Value, value))
				{
					return;
				}

				SetValue(ValueProperty, value);
				OnPropertyChanged();
			}
		}

		#endregion

		#region Constructors

		public RvTitleAndBigValue()
		{
			Padding = new Thickness(10, 0);
			// The middle row's height is the platform's small font size plus the massive font size
			// plus 20 units of spacing. If those sizes were 14 and 48, the row would be 14 + 48 +
			// 20 = 82, enough for both lines.
			var height = Device.GetNamedSize(NamedSize.Small, new Label()) + AppConst.MassiveFontSize + 20;

			RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(1, GridUnitType.Star)
			});

			RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(height)
			});

			RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(1, GridUnitType.Star)
			});

			var title = new Label
			{
				BindingContext = this, TextColor = Color.Black, FontAttributes = FontAttributes.Bold, VerticalTextAlignment = TextAlignment.Start,
				Style = AppConst.Bold, HorizontalTextAlignment = TextAlignment.Center, BackgroundColor = Color.Transparent
			};

			title.FontSize = Device.GetNamedSize(NamedSize.Small, title);
			title.SetBinding<RvLegendWithValue>(Label.TextProperty, p => p.Key);
			// Title and value share row 1; their opposite vertical alignments, Start and End, keep
			// them from overlapping.
			title.SetValue(RowProperty, 1);

			var value = new Label
			{
				BindingContext = this, TextColor = Color.Black, VerticalTextAlignment = TextAlignment.End,
				HorizontalTextAlignment = TextAlignment.Center, Style = AppConst.ExtraLight, BackgroundColor = Color.Transparent,
				FontSize = AppConst.MassiveFontSize
			};

			value.SetBinding<RvLegendWithValue>(Label.TextProperty, p => p.Value);
			value.SetValue(RowProperty, 1);

			Children.Add(title);
			Children.Add(value);
		}

		#endregion
	}
}
