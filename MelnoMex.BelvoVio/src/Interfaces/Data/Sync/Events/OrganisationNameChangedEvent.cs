/*
 * Party event for a change of an organisation's company name, keeping the previous name in
 * OldCompanyName; the name-key constructor leaves OldCompanyName null.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationNameChangedEvent : OrganisationAssociatedWithMatterEvent, IPartyEvent
    {
        public string OldCompanyName { get; private set; }

        public OrganisationNameChangedEvent()
        {
        }

        public OrganisationNameChangedEvent(
            string fileNumber,
            string relationshipCategory,
			string orgnisationCategory,
            string oldCompanyName,
            string newCompanyName)
            : base(fileNumber, relationshipCategory, orgnisationCategory, newCompanyName)
        {
            OldCompanyName = oldCompanyName;
        }

        /// <summary>
        /// Passes nulls for tenant, file number and both categories, so the event is identified by
        /// name key.
        /// </summary>
        public OrganisationNameChangedEvent(string nameKey, string newCompanyName)
            : base( null,null, null, null,nameKey, newCompanyName)
        {
        }
    }
}
