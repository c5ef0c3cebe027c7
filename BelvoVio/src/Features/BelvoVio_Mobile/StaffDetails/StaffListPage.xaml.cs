/*
 * Xamarin.Forms code-behind page whose layout is built from its XAML markup.
 */
using BelvoVio.Features.BelvoVio_Mobile.StaffDetails.StaffList;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.StaffDetails
{
    public partial class StaffListPage : ContentPage
    {
        public StaffListPage()
        {
            // Loads the XAML-declared controls; named element fields stay null until this runs.
            InitializeComponent();
        }
    }
}
