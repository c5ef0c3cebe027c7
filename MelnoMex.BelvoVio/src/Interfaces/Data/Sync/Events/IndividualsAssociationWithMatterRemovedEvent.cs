namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// An individual (or an organisation's contact) taken off a matter relationship, found by
    /// MatterNameKey.
    /// </summary>
    public class IndividualsAssociationWithMatterRemovedEvent : IndividualAssociatedWithMatterEvent
    {
        public IndividualsAssociationWithMatterRemovedEvent()
        {
        }

        public IndividualsAssociationWithMatterRemovedEvent(string fileNumber, string relationshipCategory, string individualCategory, string nameKey, int relationshipKey, int matterNameKey)
            : base(fileNumber, relationshipCategory, individualCategory, nameKey, relationshipKey, matterNameKey, null, null, null)
        {
        }
    }
}
