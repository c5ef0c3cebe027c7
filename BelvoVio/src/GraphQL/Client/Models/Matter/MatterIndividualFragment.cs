/*
 * Extends the individual contact selection with the link's id, the person's role on the matter, an
 * optional sort order and a reference.
 */
using BelvoVio.GraphQL.Client.Models.Party;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// The selection for a MatterIndividual.
    /// </summary>
    public class MatterIndividualFragment : IndividualContactFragment
    {
        public int Id { get; set; }

        public string MatterRole { get; set; }

        public float? SortOrder { get; set; }

        public string Reference { get; set; }
    }
}
