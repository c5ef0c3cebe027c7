/*
 * Firm-level event setting up a matter security rule for a role, keyed by category, matter type,
 * detail type and detail ID.
 */
namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	public class MatterSecurityRuleSetup : FirmDomainEvent
    {
        public string Category { get; set; }
        public string MatterType { get; set; }
        public int DetailType { get; set; }
        public int DetailID { get; set; }
        public string Role { get; set; }

        /// <summary>
        /// The one field this event has beyond the removal event's set.
        /// </summary>
        public bool IsHidden { get; set; }

        public MatterSecurityRuleSetup() { }

        /// <summary>
        /// Chains to FirmDomainEvent's parameterless constructor, so no tenant is set here.
        /// </summary>
        public MatterSecurityRuleSetup(string category, string matterType, int detailType, int detailId, string role, bool isHidden)
        {
            Category = category;
            MatterType = matterType;
            DetailType = detailType;
            DetailID = detailId;
            Role = role;
            IsHidden = isHidden;
        }
    }
}
