namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// The matter list's selection; its reply is read as MatterSummary, so the fields are the
    /// same.
    /// </summary>
    public class MatterLookup : MatterSummary
    {
    }
}
