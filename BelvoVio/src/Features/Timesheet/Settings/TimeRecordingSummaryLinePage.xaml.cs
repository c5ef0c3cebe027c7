/*
 * Code-behind for a content page whose layout lives entirely in compiled XAML.
 */
using BelvoVio.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Timesheet.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeRecordingSummaryLinePage : ContentPage
    {
        public TimeRecordingSummaryLinePage()
        {
            // Creates the controls declared in that XAML.
            InitializeComponent();
        }
    }
}
