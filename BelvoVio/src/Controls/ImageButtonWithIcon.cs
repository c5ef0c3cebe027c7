/*
 * Lays out a 2×2 star grid with rows in 1:4 and columns in 4:1, holding an ImageButton across all
 * four cells and a red "X" RvTextButton in the narrow top-right cell. The Icon bindable property
 * is stored, but its change callback is empty and the constructor does not read it.
 */
using System;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class ImageButtonWithIcon : ContentView 
    {
           
        public static readonly BindableProperty IconProperty = BindableProperty.Create<ImageButtonWithIcon, String>(p => p.Icon, null, propertyChanged: (bindable, value, newValue) => 
        {
        }, defaultBindingMode: BindingMode.TwoWay);

        public String  Icon
        {
            get { return (String)GetValue(IconProperty); }
            set
            {
                if (String.Equals(this.Icon, value, StringComparison.Ordinal)) return;
                SetValue(IconProperty, value);
                OnPropertyChanged("Icon");
            }
        }

       public ImageButtonWithIcon()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star)
            });
            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(4, GridUnitType.Star)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(4, GridUnitType.Star)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            // The image button spans all four cells; the grid holding it becomes the content below.
            var imageButton = new ImageButton();
            // The spans must be set before the button is added, so it covers the whole grid.
            imageButton.SetValue(Grid.ColumnSpanProperty, 2);
            imageButton.SetValue(Grid.RowSpanProperty, 2);


            // It is added first, so the text button added afterwards is drawn on top of it.
            grid.Children.Add(imageButton, 0, 0);
            var textButton = new RvTextButton { Text = "X", BackgroundColor = Color.Red, TextColor = Color.White};

            // Column 1, row 0 is the top-right cell, which is one fifth of the width and one fifth
            // of the height.
            grid.Children.Add(textButton, 1, 0);
            Content = grid;
        }
    }
}
