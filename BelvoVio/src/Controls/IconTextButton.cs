/*
 * Builds a tappable two-row Grid with an IconView above a centred Label. The icon's colour and the
 * label's text colour are both bound to this control's Color, while the icon shows Source and the
 * label shows Text. A TapGestureRecognizer forwards taps to the bindable Command. Every property
 * change, including those the setters raise, triggers a layout refresh through the
 * OnPropertyChanged override.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
  public class IconTextButton : Grid
  {
    public static readonly BindableProperty SourceProperty =
      BindableProperty.Create<IconTextButton, string>(p => p.Source, null);

    public static readonly BindableProperty TextProperty =
      BindableProperty.Create<IconTextButton, string>(p => p.Text, null);

    public static readonly BindableProperty ColorProperty =
      BindableProperty.Create<IconTextButton, Color>(p => p.Color, AppConst.LightGray);

    public static readonly BindableProperty CommandProperty =
      BindableProperty.Create<IconTextButton, ICommand>(p => p.Command, null);

    public string Source
    {
      get { return (string) GetValue(SourceProperty); }
      set
      {
        // The comparison ignores case, so a change such as "Home" to "home" is not stored through
        // this setter.
        if (string.Equals(Source, value, StringComparison.OrdinalIgnoreCase))
        {
          return;
        }
        SetValue(SourceProperty, value);
        OnPropertyChanged(nameof(Source));
      }
    }

    public string Text
    {
      get { return (string) GetValue(TextProperty); }
      set
      {
        // As with Source, a Text value that differs only in letter case is not stored, so the
        // label keeps its old casing.
        if (string.Equals(Text, value, StringComparison.OrdinalIgnoreCase))
        {
          return;
        }
        SetValue(TextProperty, value);
        OnPropertyChanged(nameof(Text));
      }
    }

    public Color Color
    {
      get { return (Color) GetValue(ColorProperty); }
      set
      {
        if (Color == value)
        {
          return;
        }
        SetValue(ColorProperty, value);
        OnPropertyChanged(nameof(Color));
      }
    }

    public ICommand Command
    {
      get { return (ICommand) GetValue(CommandProperty); }
      set
      {
        if (Equals(Command, value))
        {
          return;
        }
        SetValue(CommandProperty, value);
        OnPropertyChanged(nameof(Command));
      }
    }
    
    /// <summary>
    /// Runs for every property change on this Grid, not only the four declared here, and refreshes
    /// layout before the base raises PropertyChanged.
    /// </summary>
    protected override void OnPropertyChanged(string propertyName = null)
    {
      this.UpdateChildrenLayout();
      this.InvalidateLayout();
      base.OnPropertyChanged(propertyName);
    }
    
    public IconTextButton()
    {
      // The two Auto rows size to the icon and the label, and zero row spacing keeps them
      // touching.
      RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
      RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
      RowSpacing = 0.0;
      var icon = new IconView();
      // These bindings use this control as their source, so they follow its own properties rather
      // than any inherited BindingContext.
      icon.SetBinding(IconView.ForegroundProperty, new Binding(nameof(Color), source: this));
      icon.SetBinding(IconView.SourceProperty, new Binding(nameof(Source), source: this));
      icon.SetValue(RowProperty, 0);

      var label = new Label();
      label.HorizontalTextAlignment = TextAlignment.Center;
      label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
      label.SetBinding(Label.TextColorProperty, new Binding(nameof(Color), source: this));
      label.SetValue(RowProperty, 1);

      // Taps execute Command with a null parameter. The can-execute check passes when no Command
      // is set, and the execute body then does nothing because of the null-conditional call.
      var tGR = new TapGestureRecognizer {Command = new Command(_ => { Command?.Execute(null); }, _ => Command == null || Command.CanExecute(_))};
      GestureRecognizers.Add(tGR);

      Children.Add(icon);
      Children.Add(label);
    }
  }
}
