/*
 * Records that a security rule for a role was removed from a matter document. File number, name
 * and title go to MatterDocumentEvent, and only the role is kept here.
 */
using MelnoMex.BelvoVio.Domain.Client.Matter.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	public class DocumentSecurityRuleRemoved : MatterDocumentEvent
	{
		// ReSharper disable UnusedAutoPropertyAccessor.Local
		public string Role { get; private set; }
		// ReSharper restore UnusedAutoPropertyAccessor.Local


		public DocumentSecurityRuleRemoved()
		{
		}

		public DocumentSecurityRuleRemoved(string filenumber, string name, string title, string role)
			: base(filenumber, name, title)
		{
			Role = role;
		}
	}
}
