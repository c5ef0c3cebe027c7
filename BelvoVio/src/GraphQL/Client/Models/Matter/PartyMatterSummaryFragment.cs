namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// The selection for a party's matters; its reply is read as MatterSummary.
    /// </summary>
    public class PartyMatterSummaryFragment : MatterSummary
    {
    }
}
