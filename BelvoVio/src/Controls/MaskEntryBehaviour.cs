using Xamarin.Forms;

namespace BelvoVio.Controls
{
	/// <summary>
	/// Keeps the entry's text in the shape of Mask: each X takes one typed character, any other
	/// mask character is put in by itself when typing reaches it (so "XX:XX" turns "123" into
	/// "12:3"), and text longer than the mask is cut off.
	/// </summary>
	public class MaskEntryBehaviour : Behavior<Entry>
	{
		private string _mask;

		public string Mask
		{
			get { return _mask; }
			set
			{
				if (_mask == value) return;
				_mask = value;
				OnPropertyChanged(nameof(Mask));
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
			var text = e.NewTextValue;
			if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(Mask))
				return;

			for (var i = 0; i < text.Length && i < Mask.Length; i++)
			{
				if (Mask[i] != 'X' && text[i] != Mask[i])
					text = text.Insert(i, Mask[i].ToString());
			}

			if (text.Length > Mask.Length)
				text = text.Substring(0, Mask.Length);

			if (text != e.NewTextValue)
				((Entry)sender).Text = text;
		}
	}
}
