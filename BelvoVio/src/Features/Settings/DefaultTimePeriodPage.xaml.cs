/*
 * Code-behind for a build-time-compiled XAML page; the constructor only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultTimePeriodPage
    {
        public DefaultTimePeriodPage()
        {
            this.InitializeComponent();
        }
    }
}
