/*
 * A firm aggregate that holds roles, users, staff, matter security rules and lookup settings as
 * arrays. Each command method checks its input, builds a replacement array or mutates an entry in
 * place, then passes a matching event to LogChange. The Apply overloads rebuild state from events
 * by calling those same command methods, so replayed events pass through the same validation.
 * ApplyChange is the generic entry point, but it routes only a subset of staff events to their
 * Apply overloads.
 */
using System;
using System.Linq;
using MelnoMex.BelvoVio.Client.App.Events;
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Domain.Client.Matter.Model;
using MelnoMex.BelvoVio.Domain.Data;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Model
{
    public class RvFirm : RvAggregateRoot, IRvdFirm
    {
        /// <summary>
        /// Each collection starts as an empty array and grows or shrinks by assigning a new array,
        /// so a reference read earlier keeps its old contents.
        /// </summary>
        public RvRole[] Roles { get; private set; }

        public RvUser[] Users { get; private set; }

        public RvStaffMember[] Staff { get; private set; }

        public RvMatterSecurityRule[] MatterSecurity { get; private set; }

        public RvLookupSetting[] LookupSettings { get; private set; }

        public RvFirm()
        {
            Staff = new RvStaffMember[0];
            Users = new RvUser[0];
            Roles = new RvRole[0];
            MatterSecurity = new RvMatterSecurityRule[0];
            LookupSettings = new RvLookupSetting[0];
        }

        /// <summary>
        /// Chains to this() so every collection is a non-null empty array before Tenant is set.
        /// </summary>
        public RvFirm(string tenant) : this() 
        {
            Tenant = tenant;
        }

        public void EmployStaffMember(RvStaffMember member)
        {
            // Staff codes are compared with ordinal ==, so "AB" and "ab" count as different
            // members. A duplicate throws before anything is added or logged.
            if (Staff.Any(s => s.StaffCode == member.StaffCode))
            {
                throw new DomainValidationException("There is already a staff member with code '{0}' employed by the firm", member.StaffCode);
            }

            Staff = Staff.Concat(new[] {member}).ToArray();
            LogChange(new StaffCreatedEvent(Tenant, member.StaffCode));
        }

        public void FireStaffMember(RvStaffMember member)
        {
            // Drops every entry with the member's code. StaffFiredEvent is logged even when
            // nothing matched; RemoveStaffById is the path that throws on an unknown code.
            Staff = Staff.Where(s => s.StaffCode != member.StaffCode).ToArray();
            LogChange(new StaffFiredEvent(Tenant, member.StaffCode));
        }

        public void CreateUser(RvUser user)
        {
            // User names compare case-insensitively, so creating "jo" when "JO" exists throws.
            if (Users.Any(u => u.UserName.Equals(user.UserName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new DomainValidationException("User {0} already exists", user.UserName);
            }

            Users = Users.Concat(new[] { user }).ToArray();
            LogChange(new UserCreatedEvent(user.UserName));                
        }

        public RvUser GetUser(string userName)
        {
            // Uses the same case-insensitive match as CreateUser, and throws rather than returning
            // null.
            var user = Users.FirstOrDefault(u => u.UserName.Equals(userName, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                throw new DomainValidationException("User {0} does not exist", userName);
            }

            return user;
        }

        public void CreateRole(string name, bool isExternal)
        {
            // Role names compare case-sensitively on Description, unlike user names.
            if (Roles.Any(u => u.Description == name))
            {
                throw new DomainValidationException("Role {0} already exists", name);
            }

            Roles = Roles.Concat(new[] { new RvRole(name, isExternal) }).ToArray();
            LogChange(new TenantRoleCreated(name, isExternal));
                       
        }

        public void UpdateRole(string name, bool isExternal)
        {
            // The role is found by name and then given the same name, so only IsExternal changes.
            // For example, UpdateRole("Partner", true) turns an internal Partner role external.
            // The RvRole objects held by users and staff are separate instances and are not
            // touched.
            var role = Roles.FirstOrDefault(r => r.Description == name);
            if (role == null)
            {
                throw new DomainValidationException("Role {0} does not exist to update", name);
            }

            role.Update(name, isExternal);            
            LogChange(new TenantRoleUpdated(name, isExternal));
        }

        public void RemoveRole(string name)
        {
            // There is no existence check, so TenantRoleRemoved is logged even for an unknown
            // name.
            Roles = Roles.Where(r => r.Description != name).ToArray();
            LogChange(new TenantRoleRemoved(name));
        }

        public void SetupMatterSecurityRule(string category, string matterType, int detailType, int detailId, string role, bool isHidden)
        {
            // There is no duplicate check. Setting up the same rule twice leaves two identical
            // entries.
            MatterSecurity = MatterSecurity.Concat(new[] {new RvMatterSecurityRule(category, matterType, detailType, detailId, role, isHidden)}).ToArray();
            LogChange(new MatterSecurityRuleSetup(category, matterType, detailType, detailId, role, isHidden));
        }

        public void RemoveMatterSecurityRule(string category, string matterType, int detailType, int detailId, string role)
        {
            // A rule matches only when all five keys are equal. The hidden flag is not compared,
            // so one call removes every copy with these keys, whatever its flag.
            MatterSecurity = MatterSecurity.Where(r => !(r.Category == category && r.MatterType == matterType && r.DetailType == detailType && r.DetailId == detailId && r.Role == role)).ToArray();
            LogChange(new MatterSecurityRuleRemoved(category, matterType, detailType, detailId, role));
        }

        public void UpdateLookupSettings(string description, int? lookupSequence, string stringValue, bool? boolValue, DateTime? dateValue, int? numberValue, string imageValue)
        {
            // An upsert keyed by Description. An existing setting is updated in place; otherwise a
            // new one is appended. The event is logged in both branches.
            var lookup = LookupSettings.FirstOrDefault(l => l.Description == description);
            if (lookup != null)
            {
                lookup.Update(description, lookupSequence, stringValue, boolValue, dateValue, numberValue, imageValue);
            }
            else
            {
                LookupSettings = LookupSettings.Concat(new[]
                {
                    new RvLookupSetting(description, lookupSequence, stringValue, boolValue, dateValue, numberValue, imageValue)
                }).ToArray();
            }

            LogChange(new LookupUpdatedEvent(description, lookupSequence, stringValue, boolValue, dateValue, numberValue, imageValue));
        }

        public RvStaffMember GetOrCreateStaffById(string code)
        {
            // When the code is absent, creation goes through EmployStaffMember, so a new member
            // also causes a StaffCreatedEvent to be logged.
            var staffMember = Staff.FirstOrDefault(s => s.StaffCode == code);
            if(staffMember != null)
            {
                return staffMember;
            }

            staffMember = new RvStaffMember(code);
            EmployStaffMember(staffMember);

            return staffMember;
        }


        public void RemoveStaffById(string code)
        {
            var staffMember = Staff.FirstOrDefault(s => s.StaffCode == code);
            if (staffMember == null)
            {
                throw new DomainValidationException("There is no staff member with code '{0}' to fire from the firm");
            }

            FireStaffMember(staffMember);
        }
        
        /// <summary>
        /// Replay reuses the command path, so applying a fired event for an unknown code throws,
        /// and a successful one logs a new StaffFiredEvent.
        /// </summary>
        public void Apply(StaffFiredEvent @event)
        {
            RemoveStaffById(@event.StaffCode);
        }

        public void Apply(StaffCreatedEvent @event)
        {
            // Staff events for a code not yet seen create the member first, then hand the event to
            // it.
            var staff = GetOrCreateStaffById(@event.StaffCode);
            staff.Apply(@event);
        }

        public void Apply(StaffAddressChanged @event)
        {
            var staff = GetOrCreateStaffById(@event.StaffCode);
            staff.Apply(@event);            
        }

        public void Apply(StaffEmailChanged @event)
        {
            var staff = GetOrCreateStaffById(@event.StaffCode);
            staff.Apply(@event);
        }

        public void Apply(StaffNameChanged @event)
        {
            var staff = GetOrCreateStaffById(@event.StaffCode);
            staff.Apply(@event);
        }

        public void Apply(StaffNameUpdated @event)
        {
            var staff = GetOrCreateStaffById(@event.StaffCode);
            staff.Apply(@event);
        }

        public void Apply(StaffPhoneNumberChanged @event)
        {
            var staff = GetOrCreateStaffById(@event.StaffCode);
            staff.Apply(@event);
        }

        public void Apply(StaffRoleAssignedEvent @event)
        {
            var staff = GetOrCreateStaffById(@event.StaffCode);
            staff.Apply(@event);
        }

        public void Apply(StaffBirthdayAssignedEvent @event)
        {
            var staff = GetOrCreateStaffById(@event.StaffCode);
            // The birthday is set through GiveBirthday rather than an Apply overload on the staff
            // member.
            staff.GiveBirthday(@event.DateOfBirth);
        }

        public void Apply(MatterSecurityRuleSetup @event)
        {
            // The event exposes DetailID, which is passed on as the detailId argument.
            SetupMatterSecurityRule(@event.Category, @event.MatterType, @event.DetailType, @event.DetailID, @event.Role, @event.IsHidden);
        }

        public void Apply(MatterSecurityRuleRemoved @event)
        {
            RemoveMatterSecurityRule(@event.Category, @event.MatterType, @event.DetailType, @event.DetailID, @event.Role);
        }

        public void Apply(LookupUpdatedEvent @event)
        {
            UpdateLookupSettings(@event.Description, @event.LookupSequence, @event.StringValue, @event.BoolValue, @event.DateValue, @event.NumberValue, @event.ImageValue);
        }

        public void Apply(TenantRoleCreated @event)
        {
            CreateRole(@event.Role, @event.IsExternal);
        }

        public void Apply(TenantRoleRemoved @event)
        {
            RemoveRole(@event.Role);
        }

        public void Apply(TenantRoleUpdated @event)
        {
            UpdateRole(@event.Role, @event.IsExternal);
        }

        public void Apply(UserCreatedEvent @event)
        {
            // Builds a user with only a name. Replaying a create for an existing name throws
            // through CreateUser's case-insensitive check.
            var user = new RvUser(@event.Username);
            CreateUser(user);
        }

        public void Apply(UserUpdatedEvent @event)
        {
            // GetUser throws for an unknown name, so a user's update and role events must come
            // after its UserCreatedEvent.
            var u = GetUser(@event.Username);
            u.UpdateUser(@event.FriendlyName, @event.Organisation, @event.BrandId);
        }

        public void Apply(UserRoleAssignedEvent @event)
        {
            var u = GetUser(@event.Username);
            u.SetRole(@event.Role);
        }

        /// <summary>
        /// Type checks run in order and the first match wins. StaffBirthdayAssignedEvent and the
        /// role, user, lookup and security-rule events are not routed here, so passing one falls
        /// through without effect.
        /// </summary>
        public override void ApplyChange(ITenantDomainEvent @event)
        {
            if (@event is StaffFiredEvent)
            {
                Apply( (StaffFiredEvent) @event);
                return;
            }

            if (@event is StaffCreatedEvent)
            {
                Apply((StaffCreatedEvent)@event);
                return;
            }

            if (@event is StaffAddressChanged)
            {
                Apply((StaffAddressChanged)@event);
                return;
            }

            if (@event is StaffEmailChanged)
            {
                Apply((StaffEmailChanged)@event);
                return;
            }

            if (@event is StaffNameChanged)
            {
                Apply((StaffNameChanged)@event);
                return;
            }

            if (@event is StaffNameUpdated)
            {
                Apply((StaffNameUpdated)@event);
                return;
            }

            if (@event is StaffPhoneNumberChanged)
            {
                Apply((StaffPhoneNumberChanged)@event);
                return;
            }

            if (@event is StaffRoleAssignedEvent)
            {
                Apply((StaffRoleAssignedEvent)@event);
                return;
            }

        }
    }
}
