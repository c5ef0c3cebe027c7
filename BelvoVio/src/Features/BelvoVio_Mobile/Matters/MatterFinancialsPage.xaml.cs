/*
 * Matter financials page whose layout is compiled from its XAML, deriving from LoadOnAppearPage.
 */
using BelvoVio.Controls;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatterFinancialsPage : LoadOnAppearPage
    {
        /// <summary>
        /// InitializeComponent builds the XAML-declared controls for this page.
        /// </summary>
        public MatterFinancialsPage() => InitializeComponent();
    }
}
