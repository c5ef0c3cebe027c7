/*
 * Models an organisation on a matter: company and trading names, registration numbers, a name
 * record, and arrays of emails, addresses, phone numbers and client contacts. The Apply overloads
 * replay organisation events. Most of them either overwrite fields directly or use a get-or-create
 * lookup by type id and then update what it finds. Collections are never changed in place; each
 * addition replaces the array. GetId returns Type, so Type is the identity other code sees through
 * IIdentifiable.
 */
namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    using System;
    using System.Linq;

    using global::MelnoMex.BelvoVio.Client.App.Matter.Events;
    using global::MelnoMex.BelvoVio.Domain.Client.Matter.Model;
    using global::MelnoMex.BelvoVio.Interfaces.Data.Model;
    using global::MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
    using global::MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

    public class RvOrganisation : IRvdOrganisation, IRvOrganisation, IIdentifiable<string>
    {
        public string Type { get; protected set; }

        public byte Sequence { get; protected set; }
        
        public string LongName { get; private set; }

        public string TradingName { get; private set; }

        public string CompanyName { get; private set; }

        public string ACN { get; private set; }

        public string ABN { get; private set; }

        public string OrganisationType { get; private set; }

        public string BusinessType { get; set; }

        public string NameKey { get; private set; }

        public IRvdName Name { get; protected set; }

        public IRvdEmail[] Emails { get; protected set; }

        public IRvdAddress[] Addresses { get; protected set; }

        public IRvdPhoneNumber[] PhoneNumbers { get; protected set; }

        /// <summary>
        /// Only the full constructor sets ClientContact; the other constructors leave it null,
        /// which is why the code that adds contacts falls back to an empty array.
        /// </summary>
        public RvIndividualRef[] ClientContact { get; set; }

        /// <summary>
        /// Starts the contact-detail arrays empty so the get-or-create lookups can run at once.
        /// Name stays null here, so Apply(NameUpdatedEvent) and Apply(OrganisationNameUpdatedEvent)
        /// need a name to be assigned first.
        /// </summary>
        public RvOrganisation()
        {
            PhoneNumbers = new IRvdPhoneNumber[0];
            Addresses = new IRvdAddress[0];
            Emails = new IRvdEmail[0];
        }
        
        public RvOrganisation(string nameKey) : this()
        {
            NameKey = nameKey;
        }

        /// <summary>
        /// companyName must not be null, because Substring is called on it. It goes through
        /// this(nameKey) and then this(), so NameKey and the empty arrays are set before the fields
        /// below.
        /// </summary>
        public RvOrganisation(string type, string businessType, string companyName, string tradingName = null, string ABN = null, string ACN = null, string nameKey = null)
            : this(nameKey)
        {
            var name = new RvName(companyName);
            
            ClientContact = new RvIndividualRef[0];

            Type = type;

            BusinessType = businessType;

            // CompanyName is cut to at most 254 characters. A 300-character name keeps its first
            // 254, while LongName and the default TradingName keep all 300.
            CompanyName = companyName.Substring(0, companyName.Length < 254 ? companyName.Length : 254);
            TradingName = tradingName ?? companyName;
            LongName = companyName;
            Name = name;
            this.ABN = ABN;
            this.ACN = ACN;
        }

        /// <summary>
        /// Overwrites every descriptive field, null values included, and replaces Name with a
        /// company-style name built from lastName, which drops any earlier name parts. Type,
        /// Sequence, NameKey and the contact arrays are left unchanged.
        /// </summary>
        private void UpdateOrganisation(string companyName, string lastName, string longName, string abn, string acn, string businessType, string organisationType, string tradingName)
        {
            CompanyName = companyName;
            LongName = longName;
            ABN = abn;
            ACN = acn;
            BusinessType = businessType;
            TradingName = tradingName;
            OrganisationType = organisationType;
            Name = new RvName(lastName);
        }

        public void AssignClientContact(string nameKey)
        {
            ClientContact = (ClientContact ?? new RvIndividualRef[0]).Concat(new[] { new RvIndividualRef(nameKey) }).ToArray();
        }

        /// <summary>
        /// Matches on each email's GetId against the type. A miss adds a new RvEmail of that type
        /// with no address, which the caller then fills in.
        /// </summary>
        public IRvdEmail GetOrCreateEmailType(string type)
        {
            var existing = Emails.FirstOrDefault(f => f.GetId() == type);
            if (existing != null) return existing;

            var c = new RvEmail(type, null);
            Emails = Emails.Union(new[] { c }).ToArray();

            return c;
        }

        public virtual void GiveName(IRvdName another)
        {
            Name = another;
        }

        public void AssignAnEmail(string type, string email)
        {
            GetOrCreateEmailType(type).Assign(email);
        }

        public void Apply(NameUpdatedEvent state)
        {
            Name.ApplyChanges(state.Changes);
        }

        public void Apply(OrganisationInfoUpdatedEvent state)
        {
            // The info-updated event is treated like the created event, so an update rewrites all
            // fields exactly as creation does.
            Apply((OrganisationCreatedEvent)state);
        }

        public void Apply(OrganisationCreatedEvent state)
        {
            this.UpdateOrganisation(state.CompanyName, state.LastName, state.LongName, state.ABN, state.ACN, state.BusinessType, state.OrganisationType, state.TradingName);
        }

        public IRvdAddress GetOrCreateAddressesById(string id)
        {
            var paddress = Addresses.FirstOrDefault(f => id == f.GetId());
            if (paddress != null) return paddress;

            var c = new RvAddress(id, null);
            Addresses = Addresses.Union(new[] { c }).ToArray();

            return c;
        }

        /// <summary>
        /// Email lookup by id is the same as lookup by type.
        /// </summary>
        public IRvdEmail GetOrCreateEmailsById(string id)
        {
            return GetOrCreateEmailType(id);
        }

        public IRvdPhoneNumber GetOrCreatePhoneNumbersById(string id)
        {
            var existing = PhoneNumbers.FirstOrDefault(f => id == f.GetId());
            if (existing != null) return existing;

            var c = new RvPhoneNumber(id, null);
            PhoneNumbers = PhoneNumbers.Union(new[] { c }).ToArray();

            return c;
        }

        public void Apply(OrganisationCompanyNameAssignedEvent state)
        {
            // Sets CompanyName without the constructor's 254-character limit and leaves Name and
            // LongName as they were.
            CompanyName = state.CompanyName;
        }

        public void Apply(ClientContactAssociatedWithOrganisationEvent state)
        {
            ClientContact = (ClientContact ?? new RvIndividualRef[0]).Concat(new[] { new RvIndividualRef(state.NameKey) }).ToArray();
        }

        public void Apply(OrganisationNameChangedEvent state)
        {
            // Replaces the whole name record with a company-only name, while the CompanyName field
            // stays as it was.
            Name = new RvName(state.CompanyName);
        }

        public void Apply(OrganisationNameUpdatedEvent state)
        {
            this.Name.ApplyChanges(state.Changes);
        }

        public void Apply(OrganisationEmailAssignedToPartyEvent state)
        {
            GetOrCreateEmailsById(state.AddressType).Assign(state.Address);
        }

        public void Apply(OrganisationAddressCreatedEvent state)
        {
            GetOrCreateAddressesById(state.AddressType).Update(state.Address);
        }

        public void Apply(OrganisationPhoneNumberUpdatedForParty state)
        {
            GetOrCreatePhoneNumbersById(state.PhoneType).Apply(state);
        }

        /// <summary>
        /// Identity is Type, not NameKey, so two organisations of the same type have the same id.
        /// </summary>
        public string GetId()
        {
            return Type;
        }
    }
}
