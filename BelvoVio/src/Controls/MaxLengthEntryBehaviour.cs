/*
 * Entry behavior that rejects edits making the text longer than MaxLength, restoring the previous
 * text and turning it red; valid text is shown black.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
	public class MaxLengthEntryBehaviour: Behavior<Entry>
	{
		private int _maxLength;

		public int MaxLength
		{
			get { return _maxLength; }
			set
			{
				if (_maxLength == value) return;
				_maxLength = value;
				OnPropertyChanged(nameof(MaxLength));
			}
		}

		protected override void OnAttachedTo (Entry bindable)
		{
			base.OnAttachedTo (bindable);
			bindable.TextChanged += OnEntryTextChanged;
		}

		protected override void OnDetachingFrom (Entry bindable)
		{
			base.OnDetachingFrom (bindable);
			bindable.TextChanged -= OnEntryTextChanged;
		}

		private void OnEntryTextChanged (object sender, TextChangedEventArgs e)
		{
			var entry = (Entry)sender;
			// With the default MaxLength of 0, any non-empty text is rejected.
			if (entry.Text != null && entry.Text.Length > MaxLength) 
			{
				// Unhooking around the revert keeps the assignment from re-entering this handler.
				entry.TextChanged -= OnEntryTextChanged;
				entry.Text = e.OldTextValue;
				entry.TextChanged += OnEntryTextChanged;
				entry.TextColor = Color.Red;
			}
			else
			{
				entry.TextColor = Color.Black;
			}
		}
	}
}
