/*
 * Person view model that holds a name, an optional birth date and arrays of emails, addresses and
 * phone numbers. It is filled from a staff result row, from an RjStaff record or from a stream of
 * sync events. The event Apply overloads route into GetOrCreate helpers, which look up an entry by
 * its GetId key, append a new one when none matches, and then update that entry in place. Each
 * change replaces an array with a new array instead of growing it. GetId returns the NameKey given
 * at construction.
 */
using System;
using System.Linq;
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RvIndividual : IRvdIndividual, IRvIndividual {
        public string Type { get; protected set; }
        public byte Sequence { get; protected set; }
        public DateTime? DateOfBirth { get; private set; }
        public IRvdName Name { get; protected set; }
        public IRvdEmail[] Emails { get; protected set; }
        public IRvdAddress[] Addresses { get; protected set; }
        public IRvdPhoneNumber[] PhoneNumbers { get; protected set; }
        public string NameKey { get; private set; }

        /// <summary>
        /// Starts with an empty RvName and empty arrays, so the GetOrCreate lookups and the Concat
        /// calls can run before any data arrives.
        /// </summary>
        public RvIndividual(string nameKey, DateTime? dateOfBirth = null) {
            Name = new RvName();
            DateOfBirth = dateOfBirth;
            NameKey = nameKey;
            PhoneNumbers = new IRvdPhoneNumber[0];
            Addresses = new IRvdAddress[0];
            Emails = new IRvdEmail[0];
        }

        /// <summary>
        /// Rebuilds the phones from the row's two numbered slots and skips blank ones; for example,
        /// a blank PhoneNumber1 with PhoneNumber2 set gives a one-element array. Emails is replaced
        /// only when the row has an address, so otherwise the existing emails stay; addresses are
        /// not touched.
        /// </summary>
        public void ApplyResult(rrl_MatterStaffResult result) {
            PhoneNumbers = new IRvdPhoneNumber[] { };
            Name = new RvName(result.Name);
            if (!result.PhoneNumber1.IsNullOrWhitespace()) {
                PhoneNumbers = PhoneNumbers.Concat(new[] {new RvPhoneNumber(result.PhoneDescription1, result.PhoneNumber1)}).ToArray();
            }
            if (!result.PhoneNumber2.IsNullOrWhitespace()) {
                PhoneNumbers = PhoneNumbers.Concat(new[] {new RvPhoneNumber(result.PhoneDescription2, result.PhoneNumber2)}).ToArray();
            }
            if (!result.EmailAdress.IsNullOrWhitespace()) {
                Emails = new [] {new RvEmail("email", result.EmailAdress) };
            }
        }

        /// <summary>
        /// Clears the phones and emails, then copies each RjStaff entry through that entry's own
        /// ApplyResult; the staff lists must not be null. Salutation and initials are passed as
        /// empty strings.
        /// </summary>
        public void ApplyResult(RjStaff result) {
            PhoneNumbers = new IRvdPhoneNumber[] { };
            Emails = new IRvdEmail[0];
            foreach (var p in result.PhoneNumbers) {
                var v = new RvPhoneNumber();
                v.ApplyResult(p);
                PhoneNumbers = PhoneNumbers.Concat(new[] {v}).ToArray();
            }
            foreach (var p in result.EmailAddresses) {
                var v = new RvEmail();
                v.ApplyResult(p);
                Emails = Emails.Concat(new[] { v }).ToArray();
            }
            Name = new RvName(result.Title, "", "", result.FirstName, result.MiddleName, result.LastName);
        }

        /// <summary>
        /// Matches on GetId, which for RvEmail is the type; a type with no match is appended as a
        /// new RvEmail with a null address.
        /// </summary>
        public IRvdEmail GetOrCreateEmailType(string type) {
            var v = Emails.FirstOrDefault(f => f.GetId() == type);
            if (v != null) {
                return v;
            }
            var res = new RvEmail(type);
            Emails = Emails.Union(new[] {res}).ToArray();
            return res;
        }

        /// <summary>
        /// UpdateIndividual sets the name through this method, while the other paths that set Name
        /// assign it directly and bypass any override.
        /// </summary>
        public virtual void GiveName(IRvdName another) {
            Name = another;
        }

        public void AssignAnEmail(string type, string email) {
            GetOrCreateEmailType(type).Assign(email);
        }

        public void UpdateIndividual(string firstName, string middleName, string lastName, string initials, string title, string salutation, DateTime? dateOfBirth) {
            var a = new RvName(title, salutation, initials, firstName, middleName, lastName);
            GiveName(a);
            DateOfBirth = dateOfBirth;
        }

        /// <summary>
        /// Reuses the IndividualCreatedEvent handler through a cast, so both events set the same
        /// name fields and birth date.
        /// </summary>
        public void Apply(IndividualInfoUpdatedEvent state) {
            Apply((IndividualCreatedEvent)state);
        }

        public void Apply(IndividualCreatedEvent state) {
            UpdateIndividual(state.FirstName, state.MiddleName, state.LastName, state.Initials, state.Title, state.Salutation, state.DateOfBirth);
        }

        /// <summary>
        /// Applies the change list to the current Name in place instead of replacing it.
        /// </summary>
        public void Apply(NameUpdatedEvent state) {
            Name.ApplyChanges(state.Changes);
        }

        /// <summary>
        /// Both email events assign the address to the entry for the event's address type, creating
        /// that entry first if it is absent; a repeated event just sets the same value again.
        /// </summary>
        public void Apply(EmailUpdatedForPartyEvent state) {
            GetOrCreateEmailsById(state.AddressType).Assign(state.Address);
        }

        /// <summary>
        /// Looked up by the event's Type, and only Street is set from the event's single address
        /// string.
        /// </summary>
        public void Apply(AddressCreatedEvent state) {
            GetOrCreateAddressesById(state.Type).Update(state.Address);
        }

        public void Apply(EmailAssignedToPartyEvent state) {
            GetOrCreateEmailsById(state.AddressType).Assign(state.Address);
        }

        public IRvdAddress GetOrCreateAddressesById(string id) {
            var v = Addresses.FirstOrDefault(f => id == f.GetId());
            if (v != null) {
                return v;
            }
            var a = new RvAddress(id);
            Addresses = Addresses.Union(new[] {a}).ToArray();
            return a;
        }

        /// <summary>
        /// Alias of GetOrCreateEmailType, giving emails the same lookup name as addresses and
        /// phones.
        /// </summary>
        public IRvdEmail GetOrCreateEmailsById(string id) {
            return GetOrCreateEmailType(id);
        }
        
        /// <summary>
        /// A new RvPhoneNumber is built with the id as its only argument and appended; the caller
        /// then fills it through Apply.
        /// </summary>
        public IRvdPhoneNumber GetOrCreatePhoneNumbersById(string id) {
            var v = PhoneNumbers.FirstOrDefault(f => id == f.GetId());
            if (v != null) {
                return v;
            }
            var a = new RvPhoneNumber(id);
            PhoneNumbers = PhoneNumbers.Union(new[] { a }).ToArray();
            return a;
        }
        public void Apply(PhoneNumberUpdatedForParty state) {
            GetOrCreatePhoneNumbersById(state.Type).Apply(state);
        }

        /// <summary>
        /// Replaces Name with one built from the first and last names only, dropping the title,
        /// middle name and any other parts held before; NameChangedEvent does the same.
        /// </summary>
        public void Apply(NameCreatedEvent state)
        {
            Name = new RvName(state.FirstName, state.LastName);
        }

        public void Apply(NameChangedEvent state)
        {
            Name = new RvName(state.FirstName, state.LastName);
        }

        /// <summary>
        /// Sets only the birth date and leaves the name alone.
        /// </summary>
        public void Apply(IndividualBirthdayAssignedEvent state)
        {
            DateOfBirth = state.DateOfBirth;
        }

        public string GetId()
        {
            return NameKey;
        }
    }
}
