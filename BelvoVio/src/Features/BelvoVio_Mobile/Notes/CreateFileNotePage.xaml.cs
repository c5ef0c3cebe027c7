/*
 * Xamarin.Forms page built from compiled XAML that puts keyboard focus on its note entry whenever
 * the page appears.
 */
using BelvoVio.Controls;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.Notes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateFileNotePage : RvContentPage
    {
        public CreateFileNotePage()
        {
            // Builds the XAML controls, including NoteEntry, which OnAppearing needs.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            NoteEntry.Focus();
        }
    }
}
