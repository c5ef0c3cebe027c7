/*
 * Code-behind for a Xamarin.Forms page that only loads its XAML layout.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    public partial class MatterSummaryPage
    {
        public MatterSummaryPage()
        {
            // Must run first so the controls declared in XAML exist before use.
            InitializeComponent();
        }
    }
}
