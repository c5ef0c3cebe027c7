/*
 * A tabbed page that adds nothing beyond what its base page does.
 */
using Xamarin.Forms;
using Xamarin.Essentials;

namespace BelvoVio.Controls
{
    public class RvScrollableTabbedPage : Features.Navigation.Pages.RvTabbedPage
    {
        public RvScrollableTabbedPage()
        {
        }
    }
}
