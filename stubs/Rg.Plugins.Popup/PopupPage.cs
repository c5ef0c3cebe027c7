// Stand-in for Rg.Plugins.Popup (not served by any registry): a page shown over the current page.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A content page that PopupNavigation shows above the app's navigation stack rather than
    /// inside it.
    /// </summary>
    public class PopupPage : ContentPage
    {
    }
}
