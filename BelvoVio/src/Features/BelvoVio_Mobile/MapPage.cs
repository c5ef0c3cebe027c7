using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile
{
    /// <summary>
    /// Shows MapPageModel's map of the address, with a toolbar button that asks for directions.
    /// </summary>
    public class MapPage : ContentPage
    {
        public MapPage()
        {
            var directions = new ToolbarItem { Text = "Directions" };
            directions.SetBinding(MenuItem.CommandProperty, nameof(MapPageModel.GetDirectionsCommand));
            ToolbarItems.Add(directions);
            this.SetBinding(TitleProperty, nameof(MapPageModel.PageTitle));

            var map = new WebView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            map.SetBinding(WebView.SourceProperty, nameof(MapPageModel.MapURL));
            Content = map;
        }
    }
}
