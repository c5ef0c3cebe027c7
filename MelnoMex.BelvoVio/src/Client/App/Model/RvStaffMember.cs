/*
 * A staff member identified by StaffCode, with a role, an active flag, a name and typed lists of
 * emails, addresses and phone numbers. Each Apply overload folds one staff event into this state.
 * Contact events find or create the entry whose GetId matches the event's type, then update that
 * entry in place.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Model
{
    [MetadataType(typeof(IRvStaff))]
    public class RvStaffMember : IRvIndividual, IIdentifiable<string>
    {
        public DateTime? DateOfBirth { get; private set; }

        public string StaffCode { get; private set; }

        public RvRole Role { get; private set; }

        public bool? IsActive { get; private set; }

        public IRvdName Name { get; protected set; }

        public IRvdEmail[] Emails { get; protected set; }

        public IRvdAddress[] Addresses { get; protected set; }

        public IRvdPhoneNumber[] PhoneNumbers { get; protected set; }

        /// <summary>
        /// Starts with an empty role and empty contact arrays; Name is left null here.
        /// </summary>
        public RvStaffMember()
        {
            Role = new RvRole();
            Emails = new IRvdEmail[0];
            Addresses = new IRvdAddress[0];
            PhoneNumbers = new IRvdPhoneNumber[0];
        }

        /// <summary>
        /// Fields are assigned before the check, and a staff code for which IsNullOrWhitespace is
        /// true throws ValidationException. Only this overload sets Name.
        /// </summary>
        public RvStaffMember(string staffCode):this()
        {
            StaffCode = staffCode;
            Name = new RvName();

            if (staffCode.IsNullOrWhitespace())
            {
                throw new ValidationException("StaffCode must contain a value");
            }
        }

        /// <summary>
        /// Unlike the single-argument overload, this one leaves Name null.
        /// </summary>
        public RvStaffMember(string staffCode, RvRole role, bool isActive = true):this()
        {
            StaffCode = staffCode;
            Role = role;
            IsActive = isActive;

            if (staffCode.IsNullOrWhitespace())
            {
                throw new ValidationException("StaffCode must contain a value");
            }
        }

        public void Apply(StaffCreatedEvent state)
        {
            // The role is rebuilt from the event's StaffRole, with IsExternal at its default of
            // false.
            Role = new RvRole(state.StaffRole);
            IsActive = state.IsActive;
        }

        public void Apply(StaffRoleAssignedEvent state)
        {
            Role = new RvRole(state.Description, state.IsExternal);
        }

        public void Apply(StaffBirthdayAssignedEvent state)
        {
            DateOfBirth = state.DateOfBirth;
        }

        public void Apply(StaffAddressChanged @event)
        {
            // Addresses are keyed by the event's address type. A missing type is created with a
            // null value, then updated from the event.
            var address = GetOrCreateAddressesById(@event.Address.Type);
            address.Update(@event.Address);
        }

        public void Apply(StaffEmailChanged @event)
        {
            var email = GetOrCreateEmailsById(@event.Email.Type);
            email.Change(@event.Email);
        }

        public void Apply(StaffPhoneNumberChanged @event)
        {
            var phone = GetOrCreatePhoneNumbersById(@event.Phone.Type);
            phone.Update(@event.Phone);
        }

        public void Apply(StaffNameChanged @event)
        {
            Name = @event.Name;
        }

        public void Apply(StaffNameUpdated @event)
        {
            // Applies partial changes onto the existing Name object instead of replacing it, as
            // StaffNameChanged does.
            EntityChanges.ApplyChanges(Name, @event.Changes);
        }

        public string GetId()
        {
            return StaffCode;
        }

        public IRvdEmail GetOrCreateEmailType(string type)
        {
            // Matches on GetId() with case-sensitive string equality.
            var existing = Emails.FirstOrDefault(f => f.GetId() == type);
            if (existing != null)
            {
                return existing;
            }

            // A missing type gets a new entry with a null value, merged into a fresh array. The
            // entry is returned so the caller can fill it in place, as AssignAnEmail does.
            var email = new RvEmail(type, null);

            Emails = Emails.Union(new[] { email }).ToArray();

            return email;
        }

        public void GiveName(IRvdName another)
        {
            Name = another;
        }

        public void AssignAnEmail(string type, string email)
        {
            GetOrCreateEmailType(type).Assign(email);
        }

        public void GiveBirthday(DateTime? birthday)
        {
            DateOfBirth = birthday;
        }

        public IRvdAddress GetOrCreateAddressesById(string id)
        {
            var existing = Addresses.FirstOrDefault(f => id == f.GetId());
            if (existing != null)
            {
                return existing;
            }

            var address = new RvAddress(id, null);

            Addresses = Addresses.Union(new[] { address }).ToArray();

            return address;
        }

        public IRvdEmail GetOrCreateEmailsById(string id)
        {
            // Same lookup as GetOrCreateEmailType, under the Id naming used for addresses and
            // phone numbers.
            return GetOrCreateEmailType(id);            
        }

        public IRvdPhoneNumber GetOrCreatePhoneNumbersById(string id)
        {
            var existing = PhoneNumbers.FirstOrDefault(f => id == f.GetId());
            if (existing != null)
            {
                return existing;
            }

            var phone = new RvPhoneNumber(id, null);

            PhoneNumbers = PhoneNumbers.Union(new[] { phone }).ToArray();

            return phone;
        }
    }
}
