/*
 * Xamarin.Forms page code-behind whose constructor only loads the layout declared in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BelvoVio.Features.GraphPages
{
	public partial class GraphBuilderPage : ContentPage
	{
		public GraphBuilderPage()
		{
			InitializeComponent();
		}
	}
}
