/*
 * Generators for party data covering individuals, organisations and staff, each turning stored
 * procedure output into one event type. Individuals and organisations each have generators for
 * creation, info updates, addresses, emails and phone numbers. Individuals also have birthday and
 * name type generators, and organisations also have company name and email removal generators.
 * Staff have creation plus address, email, name, phone, role and birthday changes.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IBelvoVioEsPartyIntegration
    {
        /// <summary>
        /// The email, address and phone generators in this first group use general party event
        /// types, while the organisation group below has its own typed counterparts.
        /// </summary>
        IStoredProcToEvents<IndividualCreatedEvent> IndividualCreatedEventsGenerator { get; }
        IStoredProcToEvents<EmailAssignedToPartyEvent> EmailAssignedToPartyEventsGenerator { get; }
        IStoredProcToEvents<AddressCreatedEvent> AddressCreatedEventsGenerator { get; }
        IStoredProcToEvents<PhoneNumberUpdatedForParty> PhoneNumberUpdatedForPartyGenerator { get; }
        IStoredProcToEvents<IndividualBirthdayAssignedEvent> IndividualBirthdayAssignedEventsGenerator { get; }
		IStoredProcToEvents<IndividualInfoUpdatedEvent> IndividualUpdatedEventsGenerator { get; }
		IStoredProcToEvents<NameTypeUpdatedEvent> NameTypeUpdatedEventGenerator { get; }
        IStoredProcToEvents<OrganisationCompanyNameAssignedEvent> OrganisationCompanyNameAssignedEventsGenerator { get; }
        IStoredProcToEvents<OrganisationAddressCreatedEvent> OrganisationAddressCreatedEventsGenerator { get; }
        IStoredProcToEvents<OrganisationCreatedEvent> OrganisationCreatedEventsGenerator { get; }
        IStoredProcToEvents<OrganisationInfoUpdatedEvent> OrganisationUpdatedEventsGenerator { get; }
        IStoredProcToEvents<OrganisationPhoneNumberUpdatedForParty> OrganisationPhoneNumberUpdatedForPartyEventsenerator { get; }
        IStoredProcToEvents<OrganisationEmailAssignedToPartyEvent> OrganisationEmailAssignedToPartyEventsGenerator { get; }
        /// <summary>
        /// Email removal has a generator only for organisations in this contract.
        /// </summary>
        IStoredProcToEvents<OrganisationEmailRemovedFromPartyEvent> OrganisationEmailRemovedFromPartyEventsGenerator { get; }
        /// <summary>
        /// Staff events come from their own generators, separate from the individual and
        /// organisation ones.
        /// </summary>
        IStoredProcToEvents<StaffCreatedEvent> StaffCreatedEventGenerator { get; }
        IStoredProcToEvents<StaffAddressChanged> StaffAddressChangedGenerator { get; }
        IStoredProcToEvents<StaffEmailChanged> StaffEmailChangedGenerator { get; }
        IStoredProcToEvents<StaffNameUpdated> StaffNameUpdatedGenerator { get; }
        IStoredProcToEvents<StaffPhoneNumberChanged> StaffPhoneNumberChangedGenerator { get; }
        IStoredProcToEvents<StaffRoleAssignedEvent> StaffRoleAssignedEventGenerator { get; }
        IStoredProcToEvents<StaffBirthdayAssignedEvent> StaffBirthdayAssignedEventGenerator { get; }
    }
}
