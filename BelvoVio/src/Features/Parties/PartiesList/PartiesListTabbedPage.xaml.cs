/*
 * Tabbed page deriving from RvTabbedPage, whose content comes entirely from its compiled XAML.
 */
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Parties.PartiesList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartiesListTabbedPage : RvTabbedPage
    {
        public PartiesListTabbedPage()
        {
            // Builds the page from its XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
