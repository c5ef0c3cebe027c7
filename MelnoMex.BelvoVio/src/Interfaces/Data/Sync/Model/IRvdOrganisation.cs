/*
 * Contract for an identifiable organisation party with long, trading and company names, an ACN and
 * ABN, a business type, a Byte sequence, a name object and arrays of emails, addresses and phone
 * numbers. Each Apply overload takes one organisation event type, and the compiler picks one by
 * the argument's static type. The remaining members match the individual contract: they hand over
 * a name, take an email by type and reach child records through get-or-create lookups by id.
 */
using System;
using System.ComponentModel.DataAnnotations;

using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdOrganisation
        : Data.Model.IRvOrganisation, BelvoVio.Client.IIdentifiable<string>
    {
        string LongName { get; }
        string TradingName { get; }
        string CompanyName { get; }
        string ACN { get; }
        string ABN { get; }
        /// <summary>
        /// BusinessType is the only member declared here with a setter.
        /// </summary>
        string BusinessType { get; set; }

        string Type { get; }
        byte Sequence { get; }

        IRvdName Name { get; }
        IRvdEmail[] Emails { get; }
        IRvdAddress[] Addresses { get; }

        IRvdPhoneNumber[] PhoneNumbers { get; }

        #region ReftStateApply

        void Apply(OrganisationCompanyNameAssignedEvent state);

        void Apply(ClientContactAssociatedWithOrganisationEvent state);

        void Apply(OrganisationNameChangedEvent state);

        void Apply(OrganisationNameUpdatedEvent state);

        void Apply(OrganisationEmailAssignedToPartyEvent state);

        void Apply(OrganisationAddressCreatedEvent state);

        #endregion

        void GiveName(IRvdName another);

        IRvdEmail GetOrCreateEmailType(string type);
       
        void AssignAnEmail(String type, String email);

        IRvdAddress GetOrCreateAddressesById(string id);
        IRvdEmail GetOrCreateEmailsById(string id);
        IRvdPhoneNumber GetOrCreatePhoneNumbersById(string id);
    }
}
