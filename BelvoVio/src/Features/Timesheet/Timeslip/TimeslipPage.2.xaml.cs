/*
 * Partial code-behind for a Xamarin.Forms page, with its XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelvoVio.Features.Navigation.Pages;

namespace BelvoVio.Features.Timesheet.Timeslip 
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class TimeslipPage : RvContentPage
    {
	    /// <summary>
	    /// InitializeComponent builds the XAML-defined content, so the page stays empty without
	    /// this call.
	    /// </summary>
	    public TimeslipPage () => InitializeComponent ();
	}
}
