/*
 * Contract for an identifiable individual party with a name, a nullable birth date, a type, a Byte
 * sequence and arrays of emails, addresses and phone numbers. The Apply overloads each take one
 * specific event type, and the compiler picks one by the argument's static type. The other members
 * hand over a name, take an email by type and address string, and reach child records through
 * get-or-create lookups by type or by id.
 */
using System;
using System.ComponentModel.DataAnnotations;

using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdIndividual
        : BelvoVio.Interfaces.Data.Model.IRvIndividual, BelvoVio.Client.IIdentifiable<string>
    {
        DateTime? DateOfBirth { get; }

        string Type { get; }

        Byte Sequence { get; }

        IRvdName Name { get; }

        IRvdEmail[] Emails { get; }

        IRvdAddress[] Addresses { get; }

        IRvdPhoneNumber[] PhoneNumbers { get; }

        #region ReftStateApply

        void Apply(NameCreatedEvent state);

        void Apply(NameChangedEvent state);

        void Apply(IndividualBirthdayAssignedEvent state);

        void Apply(NameUpdatedEvent state);

        void Apply(EmailUpdatedForPartyEvent state);

        void Apply(AddressCreatedEvent state);

        void Apply(EmailAssignedToPartyEvent state);

        #endregion ReftStateApply

        void GiveName(IRvdName another);

        IRvdEmail GetOrCreateEmailType(string type);

        void AssignAnEmail(String type, String email);

        IRvdAddress GetOrCreateAddressesById(string id);
        IRvdEmail GetOrCreateEmailsById(string id);
        IRvdPhoneNumber GetOrCreatePhoneNumbersById(string id);
    }
}
