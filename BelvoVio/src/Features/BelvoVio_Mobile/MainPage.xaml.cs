/*
 * Code-behind for a Xamarin.Forms page whose constructor just loads the layout declared in XAML.
 */
using BelvoVio.Component;
using BelvoVio.Controls;
using BelvoVio.Converters;
using BelvoVio.Features.Timesheet.WeekBrowser;

using Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile
{
    public partial class MainPage
    {

        public MainPage()
        {
            // Elements named in the XAML stay null until this runs, so it must come first.
            InitializeComponent();
        }
    }
}
