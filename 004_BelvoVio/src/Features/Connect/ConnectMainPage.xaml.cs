using BelvoVio.Features.LoadDetails;
using BelvoVio.Features.Reporting;
using BelvoVio.Features.Support;
using BelvoVio.Navigation;
using BelvoVio.Navigation.Pages;
using BelvoVio.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Connect
{
    using Acr.UserDialogs;
    using BelvoVio.Features.Matters;
    using BelvoVio.Features.PaymentRequests;
    using BelvoVio.Features.ProofOfDelivery;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectMainPage : ContentPage
    {
        /// <summary>
        /// No BindingContext is set here; the page's bindings stay unresolved until one is
        /// supplied.
        /// </summary>
        public ConnectMainPage()
        {
            // Builds the XAML controls; named elements such as root exist only after this call.
            InitializeComponent();
        }
    }
}
