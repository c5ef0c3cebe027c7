using BelvoVio.Features.Composition;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
	/// <summary>
	/// Shows ActualText once it has a value. Until then it shows the Text the page gave it
	/// ("Required" when none), in the theme's error colour while IsRequired is true.
	/// </summary>
	public class RvRequiredLabel : Label
	{
		public static readonly BindableProperty ActualTextProperty =
			BindableProperty.Create(nameof(ActualText), typeof(string), typeof(RvRequiredLabel), propertyChanged: (b, o, n) => ((RvRequiredLabel) b).Update());

		public static readonly BindableProperty IsRequiredProperty =
			BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(RvRequiredLabel), true, propertyChanged: (b, o, n) => ((RvRequiredLabel) b).Update());

		private string _placeholder;
		private Color _textColor;

		public RvRequiredLabel()
		{
			Text = "Required";
		}

		public string ActualText
		{
			get { return (string) GetValue(ActualTextProperty); }
			set { SetValue(ActualTextProperty, value); }
		}

		public bool IsRequired
		{
			get { return (bool) GetValue(IsRequiredProperty); }
			set { SetValue(IsRequiredProperty, value); }
		}

		private void Update()
		{
			if (_placeholder == null)
			{
				_placeholder = Text;
				_textColor = TextColor;
			}

			var missing = string.IsNullOrWhiteSpace(ActualText);
			Text = missing ? _placeholder : ActualText;
			TextColor = missing && IsRequired ? AppTheme.ErrorColor : _textColor;
		}
	}
}
