/*
 * Code-behind for a popup page that adds nothing of its own beyond loading its XAML-defined layout
 * when constructed.
 */
using System.Reactive.Linq;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace BelvoVio.Features.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : RvPopupPage
    {
        public ChangePasswordPage()
        {
            // Builds the controls declared in the XAML; skipping it leaves the popup empty.
            InitializeComponent();
        }
    }
}
