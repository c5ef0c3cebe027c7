using Rg.Plugins.Popup.Pages;

namespace BelvoVio.Features.Navigation.Pages
{
    /// <summary>
    /// The app's popup: a page shown over the current page, not pushed onto the stack.
    /// </summary>
    public class RvPopupPage : PopupPage
    {
    }
}
