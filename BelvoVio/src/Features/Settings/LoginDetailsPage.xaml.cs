/*
 * Code-behind for a second popup page that only loads its compiled XAML layout when constructed.
 */
using System.Reactive.Linq;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginDetailsPage : RvPopupPage
    {
        public LoginDetailsPage()
        {
            // Must run first, before anything touches controls named in the markup.
            InitializeComponent();
        }
    }
}
