namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// Who wrote a matter message; stored as an int in MatterMessage.Source.
    /// </summary>
    public enum MatterMessageSource
    {
        External,
        Internal,
        Firm
    }
}
