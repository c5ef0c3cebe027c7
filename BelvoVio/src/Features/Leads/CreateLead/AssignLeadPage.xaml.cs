/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Leads.CreateLead
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AssignLeadPage : ContentPage
	{
		public AssignLeadPage()
		{
			// Builds the XAML-declared controls; they exist only after this call.
			InitializeComponent();
		}
	}
}
