/*
 * Draws a one-unit-high separator line, coloured from the application's resource dictionary and
 * anchored to the top of its slot.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class RvRowDivider : ContentView
    {
        public RvRowDivider()
        {
            var darkGrayColor = (Color)Application.Current.Resources["BackgroundLightLight"];
            BackgroundColor = darkGrayColor;
            HeightRequest = 1;
            Margin = 0;
            Padding = 0;
            VerticalOptions = LayoutOptions.Start;
        }
    }
}
