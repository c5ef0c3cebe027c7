/*
 * Loads the page's compiled XAML, then focuses the editor whenever the page appears, ready for
 * typing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Support
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportEmailPage
    {

        public SupportEmailPage()
        {
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, not only the first.
            Editor.Focus();
            base.OnAppearing();
        }


    }
}
