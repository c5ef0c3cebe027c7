/*
 * A tappable text button: a ContentView holding a one-column Grid with a centered Label, styled
 * from AppTheme.Buttons. A tap on the view plays a short shrink-and-restore animation, then runs
 * Command with CommandParameter, or raises Pressed when Command is null or cannot execute. Each
 * change to Text resizes the label to a fraction of the main page width chosen by RelativeSize and
 * copies FontSize and VerticalOptions onto it. Each binding-context change drops the old IsEnabled
 * subscription and mirrors IsEnabled onto the label again.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Features.Composition;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
	public partial class RvTextButton : ContentView
	{
		private readonly Label _label;
		private readonly Grid _grid;
		/// <summary>
		/// Holds only the subscriptions tied to the current binding context;
		/// OnBindingContextChanged empties it before adding new ones.
		/// </summary>
		private readonly CompositeDisposable _resources = new CompositeDisposable();

		public RvTextButton()
		{
			BackgroundColor = AppTheme.Buttons.Background;

			_grid = new Grid
			{
				VerticalOptions = new LayoutOptions(LayoutAlignment.Center, true),
				HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, true),
				Padding = 10,
				RowSpacing = 10
			};

			_grid.ColumnDefinitions
			     .Add(new ColumnDefinition
			     {
				     Width = new GridLength(1, GridUnitType.Star)
			     });

			GestureRecognizers
				.Add(new TapGestureRecognizer {Command = new Command(async (o) => {
					// Command takes precedence; Pressed is raised only when Command is null or
					// CanExecute returns false. Either way the view scales to 0.95 over 50 ms and
					// back over 50 ms, so the action fires about 100 ms after the tap.
					if (Command?.CanExecute(CommandParameter) == true)
					{
						await this.ScaleTo(0.95, 50, Easing.CubicOut);
						await this.ScaleTo(1, 50, Easing.CubicIn);
						Command?.Execute (CommandParameter);
					}
					else if (Pressed != null)
					{
						await this.ScaleTo(0.95, 50, Easing.CubicOut);
						await this.ScaleTo(1, 50, Easing.CubicIn);
						Pressed(this, null);
					}
				})});

			_label = new Label
			{
				BackgroundColor = Color.Transparent,
				TextColor = AppTheme.Buttons.Foreground,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false),
				HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false)
			};

			_label.BindingContext = this;
			// A tap on the label itself goes to ExecuteCommand, which has no animation.
			_label.GestureRecognizers.Add(new TapGestureRecognizer(ExecuteCommand));

			// Captured by the Text reaction so that placing the label and invalidating layout
			// happen once, on the first non-blank text.
			var firstRender = true;

			this.OnReaction(p => p.Text, false)
				.UpdateUIWith(text =>
				{
					var screenWidth = Application.Current.MainPage.Width;

					// The divisor comes from RelativeSize: with a 360-wide page, third gives 120
					// and sixth gives 60. Unset stores 1 as a marker so the next step keeps the
					// label's existing WidthRequest. A value not listed here leaves the full page
					// width.
					switch (RelativeSize)
					{
						case ButtonSize.half:
							screenWidth = screenWidth / 2;
							break;
						case ButtonSize.third:
							screenWidth = screenWidth / 3;
							break;
						case ButtonSize.quarter:
							screenWidth = screenWidth / 4;
							break;
						case ButtonSize.sixth:
							screenWidth = screenWidth / 6;
							break;
						case ButtonSize.unset:
							screenWidth = 1;
							break;
					}

					_label.WidthRequest = screenWidth == 1 ? _label.WidthRequest : screenWidth;
					_label.VerticalOptions = VerticalOptions;
					_label.Text = text;
					_label.FontSize = FontSize;

					// The constructor already adds the label to the grid, so the Contains check
					// keeps it from being added twice.
					if (!_label.Text.IsNullOrWhitespace() && firstRender)
					{
						// The grid has the single row the constructor adds, so this resolves to
						// row 0.
						_label.SetValue(Grid.RowProperty, _grid.RowDefinitions.Count > 1 ? 1 : 0);
						if (!_grid.Children.Contains(_label))
							_grid.Children.Add(_label);
						firstRender = false;

						UpdateChildrenLayout();
						InvalidateMeasure();
						InvalidateLayout();
					}
				})
				.Until();

			// Add Row Definition
			_grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(0, GridUnitType.Auto)
			});

			// Add Label 
			_label.SetValue(Grid.RowProperty, _grid.RowDefinitions.Count > 1 ? 1 : 0);
			_grid.Children.Add(_label);

			Content = _grid;
		}

		public static readonly BindableProperty CommandProperty =
			BindableProperty.Create<RvTextButton, System.Windows.Input.ICommand>(
				p => p.Command,
				null,
				BindingMode.OneWay);

		public System.Windows.Input.ICommand Command
		{
			get { return (System.Windows.Input.ICommand) GetValue(CommandProperty); }
			set
			{
				// An assignment through this setter that doesn't change the value raises no
				// property-changed notification.
				if (Equals(Command, value))
					return;

				SetValue(CommandProperty, value);
				OnPropertyChanged();
			}
		}

		public static readonly BindableProperty CommandParameterProperty =
			BindableProperty.Create<RvTextButton, object>(
				p => p.CommandParameter,
				null,
				BindingMode.OneWay);

		public object CommandParameter
		{
			get { return (object) GetValue(CommandParameterProperty); }
			set
			{
				if (Equals(CommandParameter, value))
					return;

				SetValue(CommandParameterProperty, value);
				OnPropertyChanged();
			}
		}

		public static readonly BindableProperty TextProperty =
			BindableProperty.Create<RvTextButton, string>(
				p => p.Text,
				null,
				BindingMode.OneWay);

		public string Text
		{
			get { return (string) GetValue(TextProperty); }
			set
			{
				// Ordinal comparison, so text that differs only in case or culture still counts as
				// a change.
				if (string.Equals(Text, value, StringComparison.Ordinal))
					return;

				SetValue(TextProperty, value);
				OnPropertyChanged();
			}
		}

		public static readonly BindableProperty TextColorProperty =
			BindableProperty.Create<RvTextButton, Color>(
				p => p.TextColor,
				Color.Default,
				BindingMode.OneWay,
				propertyChanged: (bindable, value, newValue) =>
				{
					// Writes the new color straight to the label, replacing the theme foreground
					// set in the constructor.
					var colorChanger = bindable as RvTextButton;
					colorChanger._label.TextColor = newValue;
				});

		public Color TextColor
		{
			get { return (Color) GetValue(TextColorProperty); }
			set
			{
				if (TextColor == value)
					return;

				SetValue(TextColorProperty, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The default is the platform's default Label font size, read once when the static fields
		/// initialize.
		/// </summary>
		public static readonly BindableProperty FontSizeProperty =
			BindableProperty.Create<RvTextButton, double>(
				p => p.FontSize,
				Device.GetNamedSize(NamedSize.Default, typeof(Label)),
				BindingMode.OneWay);

		public double FontSize
		{
			get { return (double) GetValue(FontSizeProperty); }
			set
			{
				if (FontSize == value)
					return;

				SetValue(FontSizeProperty, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Unset by default, so the label's width is left alone until a size is chosen.
		/// </summary>
		public static readonly BindableProperty RelativeSizeProperty =
			BindableProperty.Create<RvTextButton, ButtonSize>(
				p => p.RelativeSize,
				ButtonSize.unset,
				BindingMode.OneWay);

		public ButtonSize RelativeSize
		{
			get { return (ButtonSize) GetValue(RelativeSizeProperty); }
			set
			{
				if (RelativeSize == value)
					return;

				SetValue(RelativeSizeProperty, value);
				OnPropertyChanged();
			}
		}

		public event EventHandler<EventArgs> Pressed;

		protected override void OnBindingContextChanged()
		{
			// Disposing and clearing first keeps at most one IsEnabled subscription alive across
			// repeated context changes; a null context leaves none.
			_resources.DisposeAll();
			_resources.Clear();

			if (BindingContext == null)
				return;

			// Updates run on RxRvApp.UIScheduler, since they touch the label.
			this.OnReaction(p => p.IsEnabled, true, RxRvApp.UIScheduler)
				.Do(isEnabled =>
				{
					_label.IsEnabled = isEnabled;
				})
				.Until()
				.DisposedBy(_resources);

			base.OnBindingContextChanged();
		}

		/// <summary>
		/// Handler for taps on the label: it follows the same Command-then-Pressed order as the
		/// view's tap, with no animation. The gesture's param is ignored in favour of
		/// CommandParameter.
		/// </summary>
		protected void ExecuteCommand(object param)
		{
			if (Command?.CanExecute(CommandParameter) == true)
			{
				Command.Execute(CommandParameter);
			}
			else if (Pressed != null)
			{
				Pressed(this, null);
			}
		}
	}
}
