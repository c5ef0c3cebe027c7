/*
 * A label whose text and background colours come from the app theme's title colours.
 */
namespace BelvoVio.Controls {

	public class RvTitle : RvLabel {
		public RvTitle()
		{
			TextColor = Features.Composition.AppTheme.TitleText.Foreground;
			BackgroundColor = Features.Composition.AppTheme.TitleText.Background;
		}
	}

}
