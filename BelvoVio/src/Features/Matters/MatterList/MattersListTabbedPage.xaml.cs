/*
 * Code-behind whose constructor only loads this page's compiled XAML markup.
 */
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Matters.MatterList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MattersListTabbedPage
    {
        public MattersListTabbedPage()
        {
            // Named XAML elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
