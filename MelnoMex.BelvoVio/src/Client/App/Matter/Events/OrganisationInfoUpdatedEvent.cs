/*
 * Update variant of OrganisationCreatedEvent that forwards all nine values unchanged to the full
 * base constructor. Being a subclass, RvParty.ApplyChange handles it inside its
 * OrganisationCreatedEvent case.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
    public class OrganisationInfoUpdatedEvent : OrganisationCreatedEvent
    {
        public OrganisationInfoUpdatedEvent()
        {
        }

        public OrganisationInfoUpdatedEvent(string lastName, string longName, string tradingName, string companyName,
            string acn, string abn, string businessType, string organisationType, string nameKey) : base(
            lastName,
            longName,
            tradingName,
            companyName,
            acn,
            abn,
            businessType,
            organisationType,
            nameKey)
        {
        }
    }
}
