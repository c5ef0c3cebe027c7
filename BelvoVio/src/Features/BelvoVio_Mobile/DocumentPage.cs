using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile
{
    /// <summary>
    /// Shows the document at DocumentPageModel.URL in a web view.
    /// </summary>
    public class DocumentPage : ContentPage
    {
        public DocumentPage()
        {
            var document = new WebView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            document.SetBinding(WebView.SourceProperty, nameof(DocumentPageModel.URL));
            Content = document;
        }
    }
}
