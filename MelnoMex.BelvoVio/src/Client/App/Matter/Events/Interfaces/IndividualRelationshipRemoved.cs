/*
 * An event for a removed individual relationship on a matter, built on
 * IndividualAssociatedWithMatterEvent. It passes the identifying keys and categories to the base,
 * with null for the last three base arguments, and adds no fields of its own.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces
{
    /// <summary>
    /// An individual's relationship (RelationshipKey) on a matter was removed.
    /// </summary>
    public class IndividualRelationshipRemoved : IndividualAssociatedWithMatterEvent
    {
        public IndividualRelationshipRemoved()
        {
        }

        public IndividualRelationshipRemoved(string fileNumber, string relationshipCategory, string individualCategory, string nameKey, int relationshipKey, int matterNameKey)
            : base(fileNumber, relationshipCategory, individualCategory, nameKey, relationshipKey, matterNameKey, null, null, null)
        {
        }
    }
}
