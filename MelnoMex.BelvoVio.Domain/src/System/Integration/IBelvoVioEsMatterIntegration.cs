/*
 * Full matter integration. It inherits the basic matter and party generator sets and adds
 * generators for financials, agendas, topics and their data fields, and for organisation and
 * individual associations with matters. Each member is an IStoredProcToEvents typed to the event
 * it produces, so an implementation must also supply every inherited generator.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;
using MelnoMex.BelvoVio.Domain.Client.Matter.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IBelvoVioEsMatterIntegration : IBelvoVioEsBasicMatterIntegration, IBelvoVioEsPartyIntegration
    {
        IStoredProcToEvents<MatterFinancialsUpdatedEvent> MatterFinancialsUpdatedEventsGenerator { get; }
        /// <summary>
        /// Agenda association and agenda update events come from separate generators.
        /// </summary>
        IStoredProcToEvents<AgendaAssociatedWithMatter> AgendaAssociatedWithMatterGenerator { get; }
        IStoredProcToEvents<AgendaUpdatedEvent> MatterAgendaUpdatedEventsGenerator { get; }
        /// <summary>
        /// The topic generators cover the association, updates to the association, and the topic
        /// data itself; data fields get the next pair.
        /// </summary>
        IStoredProcToEvents<TopicAssociatedWithMatterEvent> TopicAssociatedWithMatterEventsGenerator { get; }
        IStoredProcToEvents<TopicAssociationUpdatedEvent> TopicAssociationUpdatedEventsGenerator { get; }
        IStoredProcToEvents<TopicDataUpdatedEvent> TopicDataUpdatedEventsGenerator { get; }
        IStoredProcToEvents<DataFieldAssociatedWithTopicDataEvent> DataFieldAssociatedWithTopicDataEventsGenerator { get; }
        IStoredProcToEvents<DataFieldForTopicDataUpdatedEvent> DataFieldForTopicDataUpdatedEventsGenerator { get; }
        //All Organisation events generated separately in party simply for scope acd filtering in BelvoVio
        IStoredProcToEvents<OrganisationAssociatedWithMatterEvent> OrganisationAssociatedWithMatterEventsGenerator { get; }
        IStoredProcToEvents<OrganisationRelationshipAssociationUpdatedEvent> OrganisationRelationshipAssociationUpdatedEventsGenerator { get; }
        //All Individual events generated separately in party simply for scope acd filtering in BelvoVio
        IStoredProcToEvents<IndividualAssociatedWithMatterEvent> IndividualAssociatedWithMatterEventsGenerator { get; }
        IStoredProcToEvents<IndividualRelationshipAssociationUpdatedEvent> IndividualRelationshipAssociationUpdatedEventsGenerator { get; }
        /// <summary>
        /// Contact-to-organisation links inside a matter relationship have their own generator,
        /// separate from the organisation pair above.
        /// </summary>
        IStoredProcToEvents<ContactAssociatedWithOrganisationInMatterRelationshipEvent> ContactAssociatedWithOrganisationInMatterRelationshipEventsGenerator { get; }
    }
}
