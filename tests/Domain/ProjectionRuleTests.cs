/*
 * Applies events or imported result rows directly to in-memory projections (matter, messages,
 * documents, firm and party) and checks the state that results, including which inputs must throw.
 * The last test rebuilds an event from a stored record. Each test builds its own projection, so no
 * state passes between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Read;
using MelnoMex.BelvoVio.Client.App.Model;
using MelnoMex.BelvoVio.Domain.Client.Matter.Events;
using MelnoMex.BelvoVio.Domain.Data;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.Interfaces.Client.Data;
using Xunit;

namespace BelvoVio.Tests.Domain
{
    // The rules 002's projections and events rest on.
    public class ProjectionRuleTests
    {
        /// <summary>
        /// A minimal stored record. Its indexer answers only the "EventMessage" column, Data
        /// returns the record itself, and the test sets the database name.
        /// </summary>
        private class Record : IRecord, IDataRecordWithContext
        {
            public string Json;
            public object this[string column] => column == "EventMessage" ? Json : null;
            public IRecord Data => this;
            public string Database { get; set; }
        }

        [Fact]
        public void Matter_relationships_follow_association_and_removal_and_a_repeat_create_throws()
        {
            var matter = new RvMatter("firm");
            matter.ApplyChange(new MatterCreatedEvent("M1"));
            // The later asserts read 3 as RelationshipKey, 70 as the key GetIndividualAssociation
            // takes, and "N7" as the NameKey.
            matter.ApplyChange(new IndividualAssociatedWithMatterEvent("M1", "Client", "Buyer", "N7", 3, 70, "ref", 1f, "Conveyancing"));

            var rel = matter.Relationships.Single();
            Assert.Equal(3, rel.RelationshipKey);
            Assert.Equal("N7", rel.GetIndividualAssociation(70).NameKey);

            // Removal takes the same keys as the association. Once it is removed, no empty
            // relationship is left behind.
            matter.ApplyChange(new IndividualsAssociationWithMatterRemovedEvent("M1", "Client", "Buyer", "N7", 3, 70));
            Assert.Empty(matter.Relationships);
            Assert.Throws<DomainCommandException>(() => matter.ApplyChange(new MatterCreatedEvent("M1")));
        }

        [Fact]
        public void Matter_update_sets_named_fields_converting_values_and_skips_unknown_ones()
        {
            var matter = new RvMatter("firm", "M1");
            var update = new MatterUpdatedEvent("M1");
            // Updated chains, so all three fields go into one event. The unknown name is skipped
            // without throwing, and the long 4L is converted for DocumentCount.
            update.Updated("Title", "Smith purchase").Updated("NoSuchField", 1).Updated("DocumentCount", 4L);
            matter.ApplyChange(update);

            Assert.Equal("Smith purchase", matter.Title);
            Assert.Equal(4, matter.DocumentCount);
        }

        [Fact]
        public void Pending_message_is_kept_under_its_p_prefixed_key_only_and_deleted_by_prefix()
        {
            var messages = new RvMessages("M1");
            messages.ApplyChange(new PendingMessageAdded("M1", "ann", "42", "Hi", "text", "Ann", false, false, DateTime.Now));
            // The pending message key "42" is stored only as "p42".
            Assert.Equal(new[] { "p42" }, messages.Messages.Select(m => m.MessageKey));
            var pending = messages.Messages.Single();
            Assert.Equal(("Hi", "text", "ann"), (pending.Subject, pending.Message, pending.UserName));

            // Deletion passes the bare "42", and the projection adds the prefix to find "p42".
            messages.ApplyChange(new PendingMessageDeletedEvent("M1", "42"));
            Assert.Empty(messages.Messages);
        }

        [Fact]
        public void Documents_keep_one_copy_of_each_role_and_refuse_to_remove_an_unknown_name()
        {
            var docs = new RvDocuments("M1");
            docs.ApplyChange(new DocumentSecurityRuleAdded("M1", "a.pdf", "A", "Partner"));
            // Adding the same role a second time leaves one entry.
            docs.ApplyChange(new DocumentSecurityRuleAdded("M1", "a.pdf", "A", "Partner"));
            Assert.Equal(new[] { "Partner" }, docs.Documents["a.pdf"].Roles);

            docs.ApplyChange(new DocumentSecurityRuleRemoved("M1", "a.pdf", "A", "Partner"));
            // With its only role removed, a.pdf is listed for Clerk, a role it never named.
            Assert.Equal(new[] { "a.pdf" }, docs.GetDocumentAccessForRole("Clerk"));
            // Removing a document name that was never added throws instead of being ignored.
            Assert.Throws<NotSupportedException>(() => docs.ApplyChange(new MatterDocumentRemoved("M1", "b.pdf")));
        }

        [Fact]
        public void Firm_refuses_duplicate_staff_and_roles_and_drops_only_the_matching_security_rule()
        {
            var firm = new RvFirm("firm");
            firm.ApplyChange(new StaffCreatedEvent("firm", "AB", "Partner", true));
            Assert.Equal("Partner", firm.Staff.Single().Role.Description);
            // A second member with the same staff code AB is refused.
            Assert.Throws<DomainValidationException>(() => firm.EmployStaffMember(new RvStaffMember("AB")));

            firm.Apply(new TenantRoleCreated("Clerk", false));
            // The role name alone decides the duplicate; the different flag does not help.
            Assert.Throws<DomainValidationException>(() => firm.Apply(new TenantRoleCreated("Clerk", true)));

            firm.Apply(new MatterSecurityRuleSetup("Client", "Family", 1, 9, "Clerk", true));
            firm.Apply(new MatterSecurityRuleSetup("Client", "Family", 1, 9, "Partner", false));
            // The two rules differ only in role, and removal by "Clerk" leaves the Partner rule.
            firm.Apply(new MatterSecurityRuleRemoved("Client", "Family", 1, 9, "Clerk"));
            Assert.Equal("Partner", firm.MatterSecurity.Single().Role);
        }

        [Fact]
        public void A_fired_staff_member_is_logged_with_the_firm_and_the_staff_code()
        {
            var firm = new LoggedFirm();
            firm.FireStaffMember(new RvStaffMember("AB"));

            StaffDomainEvent fired = firm.Logged.OfType<StaffFiredEvent>().Single();
            Assert.Equal(("firm", "AB"), (fired.Tenant, fired.StaffCode));
        }

        private class LoggedFirm : RvFirm
        {
            public LoggedFirm() : base("firm") { }
            /// <summary>
            /// Exposes the Changes list so that the event FireStaffMember records can be read.
            /// </summary>
            public ITenantDomainEvent[] Logged => Changes.ToArray();
        }

        [Fact]
        public void Imported_matter_details_keep_each_staff_row_and_an_undated_timeline_entry()
        {
            var matter = new RvMatter("firm", "M1");
            // Both staff rows go into a single relationship, with each NameID turned into a string
            // NameKey.
            matter.ApplyResult(new List<rrl_MatterStaffResult> { new rrl_MatterStaffResult { NameID = 7 }, new rrl_MatterStaffResult { NameID = 8 } });
            Assert.Equal(new[] { "7", "8" }, matter.Relationships.Single().IndividualRefs.Select(i => i.NameKey));

            matter.ApplyResult(new RjMatterDetails
            {
                TimeLine = new List<RjDate> { new RjDate { Description = "Settlement", Type = "Due", DueDate = new DateTime(2026, 3, 1) }, new RjDate { Description = "Exchange", Type = "Due" } },
                Staff = new List<RjStaff>()
            });
            // The Exchange entry has no DueDate but is still kept, with a null MatterDate.
            Assert.Equal(new DateTime?[] { new DateTime(2026, 3, 1), null }, matter.Agendas.Select(a => a.MatterDate));
        }

        [Fact]
        public void Party_creates_an_unknown_individual_for_any_event_and_an_email_update_also_renames()
        {
            var party = new RvParty("firm");
            // N1 is unknown here, and the event creates the individual.
            party.ApplyChange(new EmailAssignedToPartyEvent("N1", "work", "a@firm.example"));
            var update = new EmailUpdatedForPartyEvent("N1", "work", "b@firm.example");
            update.Updated("LastName", "Lee");
            // One event both replaces the work email and renames the person, and the party keeps a
            // single individual.
            party.ApplyChange(update);

            var person = party.Individuals.Single();
            Assert.Equal("b@firm.example", person.Emails.Single().EmailAddress);
            Assert.Equal("Lee", person.Name.LastName);
        }

        [Fact]
        public void Event_from_a_stored_record_takes_the_tenant_from_the_database_name()
        {
            var record = new Record { Json = new MatterCreatedEvent("M9").ToJson(), Database = "Collaborate-acme" };
            // FromDataRecord reads the JSON from the EventMessage column and the tenant from
            // Database, so "Collaborate-acme" gives "acme".
            var evt = (MatterCreatedEvent)new MatterCreatedEvent().FromDataRecord(record);

            Assert.Equal("M9", evt.FileNumber);
            Assert.Equal("acme", evt.Tenant);
            // Assert.Throws<Exception> demands exactly Exception, not a subclass, once a tenant is
            // already set.
            Assert.Throws<Exception>(() => evt.AssignTenantR("other"));
        }
    }
}
