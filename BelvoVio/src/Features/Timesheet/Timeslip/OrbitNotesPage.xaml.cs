/*
 * Page code-behind whose constructor loads the view declared in its XAML markup.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public partial class OrbitNotesPage
    {
        public OrbitNotesPage()
        {
            InitializeComponent();
        }
    }
}
