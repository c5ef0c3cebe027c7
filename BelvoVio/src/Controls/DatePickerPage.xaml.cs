/*
 * Declares a page whose content comes from its XAML, compiled at build time.
 */
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatePickerPage : RvContentPage
    {
        /// <summary>
        /// InitializeComponent builds the XAML-defined content; skipping it leaves the page empty.
        /// </summary>
        public DatePickerPage() => InitializeComponent();
    }
}
