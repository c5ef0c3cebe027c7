/*
 * Shows a count as a single label of filled star characters, rewritten whenever Value changes.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
	/// <summary>
	/// A row of Value stars (none for zero or less).
	/// </summary>
	public class StarDisplay : ContentView
	{
		/// <summary>
		/// Max keeps a negative Value from reaching the string constructor, which rejects negative
		/// counts. The default 0 raises no change, so the label starts empty.
		/// </summary>
		public static readonly BindableProperty ValueProperty =
			BindableProperty.Create(nameof(Value), typeof(int), typeof(StarDisplay), 0, propertyChanged: (b, o, n) => ((StarDisplay) b)._stars.Text = new string('\u2605', System.Math.Max(0, (int) n)));

		private readonly Label _stars = new Label { VerticalTextAlignment = TextAlignment.Center };

		public StarDisplay()
		{
			Content = _stars;
		}

		public int Value
		{
			get { return (int) GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}
	}
}
