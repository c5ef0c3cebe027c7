/*
 * Builds a list row 40 units high: a white grid with padding 10 holding one bold label bound to
 * DisplayName, cut off at the end when too long.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.StaffDetails.StaffList
{
	public class StaffListCell : ViewCell
	{
		public StaffListCell()
        {
			this.Height = 40;

			Grid cellContainer = new Grid
			{
				Padding = 10,
				BackgroundColor = Color.White
			};

			Label cellLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			cellLabel.SetBinding(Label.TextProperty, "DisplayName");

			cellContainer.Children.Add(cellLabel);

			this.View = cellContainer;
		}
	}
}
