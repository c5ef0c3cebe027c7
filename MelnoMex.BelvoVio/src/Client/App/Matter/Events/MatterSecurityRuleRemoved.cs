#pragma warning disable CS1591

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
    public class MatterSecurityRuleRemoved : FirmDomainEvent
    {
        public string Category { get; set; }
        public string MatterType { get; set; }
        public int DetailType { get; set; }
        public int DetailID { get; set; }
        public string Role { get; set; }

        public MatterSecurityRuleRemoved()
        {
        }

        /// <summary>
        /// Chains to FirmDomainEvent's parameterless constructor, so no tenant is set here.
        /// </summary>
        public MatterSecurityRuleRemoved(string category, string matterType, int detailType, int detailID, string role)
        {
            Category = category;
            MatterType = matterType;
            DetailType = detailType;
            DetailID = detailID;
            Role = role;
        }
    }
}
