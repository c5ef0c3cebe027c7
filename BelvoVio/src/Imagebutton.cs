/*
 * An empty Xamarin.Forms View with only a parameterless constructor.
 */
namespace BelvoVio
{
	using Xamarin.Forms;

	public class Imagebutton : View
	{
		#region Constructors

		public Imagebutton()
		{
		}
		#endregion
	}
}
