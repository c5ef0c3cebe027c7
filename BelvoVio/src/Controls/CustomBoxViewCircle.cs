/*
 * Subclasses BoxView with an empty constructor and adds no behavior.
 */
using Xamarin.Forms;


namespace BelvoVio.Controls
{
	public class CustomBoxViewCircle: BoxView
	{
		public CustomBoxViewCircle()
		{
		}        
	}
}
