/*
 * Puts five tappable star labels in a horizontal row. A tap writes Value, and the Value change
 * callback refills the stars.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
	/// <summary>
	/// A row of five stars; tapping the n-th star sets Value to n, and the first Value stars are
	/// shown filled.
	/// </summary>
	public class StarSelector : ContentView
	{
		private const int MaxStars = 5;

		public static readonly BindableProperty ValueProperty =
			BindableProperty.Create(nameof(Value), typeof(int), typeof(StarSelector), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((StarSelector) b).Fill((int) n));

		private readonly Label[] _stars = new Label[MaxStars];

		public StarSelector()
		{
			var row = new StackLayout { Orientation = StackOrientation.Horizontal };
			for (var i = 0; i < MaxStars; i++)
			{
				// Each tap handler captures its own count, from 1 to 5, rather than the loop
				// variable.
				var count = i + 1;
				var star = new Label { VerticalTextAlignment = TextAlignment.Center, FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)) };
				star.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Value = count) });
				_stars[i] = star;
				row.Children.Add(star);
			}
			// The default Value of 0 fires no change, so the empty stars are drawn here.
			Fill(0);
			Content = row;
		}

		public int Value
		{
			get { return (int) GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		private void Fill(int value)
		{
			for (var i = 0; i < MaxStars; i++)
				_stars[i].Text = i < value ? "\u2605" : "\u2606";
		}
	}
}
