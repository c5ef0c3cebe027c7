namespace MelnoMex.BelvoVio.Domain.Client.Matter.Model
{
    /// <summary>
    /// Whether one detail (DetailType/DetailId) of matters of a category and type is hidden from
    /// a role.
    /// </summary>
    public class RvMatterSecurityRule
    {
        public string Category { get; private set; }
        public string MatterType { get; private set; }
        public int DetailType { get; private set; }
        public int DetailId { get; private set; }
        public string Role { get; private set; }
        public bool IsHidden { get; private set; }

        public RvMatterSecurityRule(string category, string matterType, int detailType, int detailId, string role, bool isHidden)
        {
            Category = category;
            MatterType = matterType;
            DetailType = detailType;
            DetailId = detailId;
            Role = role;
            IsHidden = isHidden;
        }
    }
}
