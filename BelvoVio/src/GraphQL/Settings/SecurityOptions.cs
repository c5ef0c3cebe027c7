/*
 * Defines an empty options type; its parameterless constructor sets no state.
 */
namespace BelvoVio.GraphQL.Settings
{
	public class SecurityOptions
	{
		public SecurityOptions()
		{
		}
	}
}
