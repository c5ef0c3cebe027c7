/*
 * Partial page class whose constructor only builds its XAML-declared content through
 * InitializeComponent.
 */
namespace BelvoVio.Features.GraphPages
{
	public partial class TimesheetGraphPage
	{
		public TimesheetGraphPage()
		{
			InitializeComponent();
		}
	}
}
