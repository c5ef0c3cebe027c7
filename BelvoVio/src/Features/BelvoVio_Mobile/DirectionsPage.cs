using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile
{
    /// <summary>
    /// Shows the directions web page whose address is DirectionsPageModel.MapURL.
    /// </summary>
    public class DirectionsPage : ContentPage
    {
        public DirectionsPage()
        {
            var directions = new WebView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            directions.SetBinding(WebView.SourceProperty, nameof(DirectionsPageModel.MapURL));
            Content = directions;
        }
    }
}
