/*
 * Holds one matter's state as an event-sourced aggregate, and replays logged events through
 * ApplyChange, which picks an Apply overload by each event's runtime type. The ApplyResult
 * overloads load rows from external result types. They reach relationships, topics and agendas
 * through GetOrCreate helpers that add any missing child, and a new topic or agenda logs an
 * association event. Child collections are arrays that are swapped for new ones on every add or
 * remove, and Create seeds them empty so lookups never meet null. Deletion clears the state by
 * reflection, keeps the identity and tenant, and logs a deletion event only when it is not a
 * replay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;
using MelnoMex.BelvoVio.Domain.Client.Matter.Events;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvMatter : RvAggregateRoot
    {
        public string FileNumber { get; private set; }

        public string Status { get; private set; }

        public DateTime? LastUpdate { get; private set; }

        public DateTime? PublishedDate { get; private set; }

        public string InternalCode { get; private set; }

        public string FileLocation { get; private set; }

        public string LongTitle { get; private set; }

        public bool? InProgress { get; private set; }

        public bool IsVIP { get; private set; }

        public string Title { get; private set; }

        public string State { get; private set; }

        public string SourceSystem { get; private set; }

        public RvCountry Country { get; private set; }

        public string Category { get; private set; }

        public RvMatterType Type { get; private set; }

        public string SubType { get; private set; }

        public RvMatterProperty Properties { get; private set; }

        /// <summary>
        /// Create and Delete reset this array, and each add or remove replaces the whole array
        /// instead of changing it in place.
        /// </summary>
        public RvMatterRelationship[] Relationships { get; private set; }

        public RvNameRelationship[] Names { get; private set; }

        public RvAgenda[] Agendas { get; private set; }

        public RvTopic[] Topics { get; private set; }

        public RvMatterFinancial Financial { get; private set; }

        /// <summary>
        /// Each document added or removed event moves this by one, and Delete resets it.
        /// </summary>
        public int DocumentCount { get; private set; }

        public int MessageCount { get; private set; }


        /// <summary>
        /// Every constructor chains here, so Type and the child collections are non-null before any
        /// other setup runs.
        /// </summary>
        public RvMatter()
        {
            Create();
        }

        /// <summary>
        /// Delete also calls this after reflection has nulled the properties, which brings back the
        /// same empty defaults. Country, the strings and the counts are not set here.
        /// </summary>
        private void Create()
        {
            Type = new RvMatterType();
            Relationships = new RvMatterRelationship[0];
            Names = new RvNameRelationship[0];
            Topics = new RvTopic[0];
            Agendas = new RvAgenda[0];
            Properties = new RvMatterProperty();
            Financial = new RvMatterFinancial();
        }

        /// <summary>
        /// Reads the matter passed in, not this instance. It gathers the name key of every
        /// individual, every organisation and each organisation's client contacts across all
        /// relationships, and the HashSet drops repeats. Example: two relationships that both list
        /// individual K1, plus organisation O1 with contact K1, yield {K1, O1}.
        /// </summary>
        public IEnumerable<string> getRelevantNameKeys(RvMatter matter)
        {
            var allkeys = new HashSet<string>();
            // Build up results from party headers.
            foreach (var relationship in matter.Relationships)
            {
                foreach (RvIndividualRef key in relationship.IndividualRefs)
                {
                    allkeys.Add(key.NameKey);
                }

                foreach (RvOrganisationRef ass in relationship.OrganisationRefs)
                {
                    allkeys.Add(ass.NameKey);

                    foreach (RvIndividualRef key in ass.ClientContacts)
                    {
                        allkeys.Add(key.NameKey);
                    }
                }
            }

            return allkeys;
        }

        public RvMatter(string tenant)
            : this()
        {
            Tenant = tenant;
        }

        /// <summary>
        /// Both branches leave FileNumber equal to fileNumber; a new matter sets it through
        /// AssignFileNumber.
        /// </summary>
        public RvMatter(string tenant, string fileNumber, bool isNewMatter = true)
            : this()
        {
            Tenant = tenant;

            if (isNewMatter)
            {
                AssignFileNumber(fileNumber);
            }
            else
            {
                FileNumber = fileNumber;
            }
        }
        /// <summary>
        /// Builds a cqrs Belvovio Matter from a Leap ViewModel
        /// </summary>
        /// <param name="result">The Matter Data with associated collections, parties and dates</param>
        public void ApplyResult(RjMatterDetails result)
        {
            // Each scalar field is overwritten outright, so values from an earlier load or event
            // are replaced.
            Title = result.Title;
            Type = new RvMatterType(result.MatterType);
            Status = result.Status;
            FileLocation = result.FileLocation;
            Category = result.MatterCategory;
            LastUpdate = result.LastUpdate;
            InProgress = result.InProgress;
            State = result.State;
            Properties = new RvMatterProperty(result.Stage, result.FIRBStatus, result.Family, result.Property, result.PropertyLabel);
            Country = new RvCountry(result.Country, "");
            IsVIP = result.IsVIP;
            Financial = result.MatterFinancial;


            // Completed dates use CompletedDate, the rest DueDate; an entry without that date keeps
            // no date. Imported timeline dates are never marked system critical.
            foreach (var date in result.TimeLine)
            {
                // Imported dates have an empty category, so the agenda key comes from description
                // and type alone. A second date with the same description and type updates that
                // agenda instead of adding another.
                this.GetOrCreateAgendasById("", date.Description, date.Type)
                    .UpdateAgenda(false, date.Completed, date.Completed ? date.CompletedDate : date.DueDate, (float)date.SortOrder);
            }

            // Staff from this source sit under relationship key -1. The first load creates it with
            // category Staff, later loads reuse it, and each member is applied in turn.
            var staffRelationship = GetOrCreateRelationshipsById(-1, "Staff");
            foreach (var staffMember in result.Staff)
            {
                staffRelationship.ApplyResult(staffMember);
            }
        }

        /// <summary>
        /// Builds a cqrs Belvovio Matter from a Leap ViewModel
        /// </summary>
        /// <param name="result">The Matter Data with associated collections, parties and dates</param>
        public void ApplyResult(List<RjTopic> result)
        {
            // Each topic is found by its Topic value. A topic the matter lacks is created first,
            // which logs an association event through CreateTopic, and then the row is applied.
            foreach (var topic in result)
            {
                this.GetOrCreateTopicsById(topic.Topic).ApplyResult(topic);
            }
        }

        /// <summary>
        /// Builds a cqrs Belvovio Matter from a Leap ViewModel
        /// </summary>
        /// <param name="result">The Matter Data with associated collections, parties and dates</param>
        public void ApplyResult(RvMatterFinancial result)
        {
            Financial = result;
        }

        /// <summary>
        /// Builds a cqrs Belvovio Matter from a Leap ViewModel
        /// </summary>
        /// <param name="result">The Matter Data with associated collections, parties and dates</param>
        public void ApplyResult(rrl_MatterDetailResult result)
        {
            // Unlike the RjMatterDetails path, stage and property label are set empty and FIRB
            // null here, and IsVIP and Financial are left as they are.
            Title = result.Title;
            Category = result.MatterCateory;
            Type = new RvMatterType(result.MatterType);
            Status = result.Status;
            FileLocation = result.FileLocation;
            LastUpdate = result.LastUpdate;
            InProgress = result.InProgress;
            State = result.State;
            Properties = new RvMatterProperty("", null, result.Family, result.Property, "");
            Country = new RvCountry(result.Country, "");
        }

        /// <summary>
        /// Builds a cqrs Belvovio Matter from a Leap ViewModel
        /// </summary>
        /// <param name="result">The Matter Data with associated collections, parties and dates</param>
        public void ApplyResult(List<rrl_MatterStaffResult> result)
        {
            // The whole list goes to the same key -1 staff relationship that the RjMatterDetails
            // path uses, and it is created with category Staff on first use.
            GetOrCreateRelationshipsById(-1, "Staff").ApplyResult(result);
        }
        /// <summary>
        /// Builds a cqrs Belvovio Matter from a Leap ViewModel
        /// </summary>
        /// <param name="result">The Matter Data with associated collections, parties and dates</param>
        public void ApplyResult(List<rrl_MatterDatesResult> result)
        {
            foreach (var date in result)
            {
                // SystemCritical is true only when Type is exactly "Critical Date". Example: an
                // uncompleted "Critical Date" row with DueDate D becomes a critical, incomplete
                // agenda dated D.
                this.GetOrCreateAgendasById("", date.Description, date.Type)
                    .UpdateAgenda(date.Type == "Critical Date", date.Completed, date.Completed ? date.CompletedDate : date.DueDate, date.SortOrder);
            }
        }

        public RvMatter(string tenant, string fileNumber, string type, bool isNewMatter = true)
            : this(tenant, fileNumber, isNewMatter)
        {
            // Replaces the empty RvMatterType that Create set during the chained constructor.
            Type = new RvMatterType(type);
        }

        public void AssignFileNumber(string fileNumber)
        {
            FileNumber = fileNumber;
        }

        public void Delete()
        {
            Delete(true);
        }

        private void Delete(bool logChange)
        {
            // EId and Tenant are saved so they outlast the reset loop. FileNumber is saved only
            // for the deletion event and stays null afterwards, so a later MatterCreatedEvent with
            // the same number passes the duplicate check.
            string id = EId;
            var tenant = Tenant;
            var matterFn = FileNumber;

            var properties = GetType().GetProperties();
            foreach (var prop in properties)
            {
                // Sets each public property of the runtime type to null, including those with
                // private setters. Create then re-seeds the arrays, Type, Properties and
                // Financial.
                prop.SetValue(this, null, null);
            }

            EId = id;
            Tenant = tenant;
            Create();

            // Replaying MatterDeletedEvent resets the state without logging another deletion event.
            if (logChange) base.LogChange(new MatterDeletedEvent(matterFn));
        }

        public RvMatterRelationship GetOrCreateRelationshipsById(int RelationshipKey, string category)
        {
            // Lookup is by RelationshipKey only. The category is used only when creating, so an
            // existing relationship keeps its first category even if a caller passes another one
            // or null.
            var exRel = Relationships.FirstOrDefault(i => i.RelationshipKey == RelationshipKey);
            if (exRel != null) return exRel;

            // A new relationship takes the matter's current FileNumber and is appended to a new
            // array.
            var newRel = new RvMatterRelationship(FileNumber, category, RelationshipKey);
            Relationships = Relationships.Union(new[] { newRel }).ToArray();

            return newRel;
        }
        private void RemoveRelationship(int RelationshipKey)
        {
            // Event handlers call GetOrCreateRelationshipsById first, so the key exists by the
            // time they reach this.
            var exRel = Relationships.FirstOrDefault(i => i.RelationshipKey == RelationshipKey);
            if (exRel == null) throw new Exception("No Relationship key:'{0}' found in Matter:'{1}' to remove".FormatWith(RelationshipKey, FileNumber));

            Relationships = Relationships.Except(new[] { exRel }).ToArray();
        }

        public RvTopic GetOrCreateTopicsById(string id)
        {
            // On a miss the topic is created and its association logged. This happens even when an
            // update event names a topic the matter does not yet hold.
            var exRel = Topics.FirstOrDefault(f => id == f.GetId());
            if (exRel != null) return exRel;

            var newRel = new RvTopic(FileNumber, id);
            CreateTopic(newRel);

            return newRel;
        }

        public void CreateTopic(RvTopic topic)
        {
            Topics = Topics.Union(new[] { topic }).ToArray();
            // Every new topic logs an association event; replaying an association event adds its
            // topic without logging.
            LogChange(new TopicAssociatedWithMatterEvent(FileNumber, topic.GetId(), null, "", 0f));
        }
        public RvAgenda GetOrCreateAgendasById(string category, string description, string type)
        {
            // Example: category "", description "Settlement" and type "Critical Date" give
            // "⚙Settlement⚙Critical Date⚙". An existing agenda matches only if its GetId returns
            // exactly that string, so any difference in case or spacing creates a new agenda.
            string key = $"{category}{'⚙'}{description}{'⚙'}{type}{'⚙'}";
            var exRel = Agendas.FirstOrDefault(f => f.GetId() == key);
            if (exRel != null) return exRel;

            var newRel = new RvAgenda(FileNumber, category, description, type);
            // CreateAgenda logs the new agenda before the caller applies UpdateAgenda, so the
            // logged event carries the values the agenda holds straight after construction.
            CreateAgenda(newRel);

            return newRel;
        }

        public void CreateAgenda(RvAgenda agenda)
        {
            Agendas = Agendas.Union(new[] { agenda }).ToArray();
            // A missing MatterDate is logged as default(DateTime).
            LogChange(new AgendaAssociatedWithMatter(FileNumber, agenda.DateCategory, agenda.Description, agenda.Type, agenda.SystemCritical, agenda.Completed, agenda.MatterDate.GetValueOrDefault(), agenda.SortOrder));
        }

        public IEnumerable<RvMatterRelationship> GetRelationshipsByRole(int role)
        {
            // Relationships is read when this is called, so relationships added later, which
            // replace the array, do not appear. Role values are compared only when the result is
            // enumerated. The helpers below pass fixed role codes.
            return Relationships.Where(w => w.RelationshipRole == role);
        }

        public IEnumerable<RvMatterRelationship> GetClientRelationships()
        {
            return GetRelationshipsByRole(1);
        }

        public IEnumerable<RvMatterRelationship> GetPartiesRelationships()
        {
            return GetRelationshipsByRole(0);
        }

        public IEnumerable<RvMatterRelationship> GetStaffRelationships()
        {
            return GetRelationshipsByRole(8);
        }

        #region Event Handlers

        public void Apply(ContactAssociatedWithOrganisationInMatterRelationshipEvent state)
        {
            GetOrCreateRelationshipsById(state.RelationshipKey, null).Apply(state);
        }

        public void Apply(MatterCreatedEvent state)
        {
            // Only a duplicate number is rejected: an event carrying the number the matter already
            // holds throws, and any other number replaces the current one.
            if (FileNumber == state.FileNumber) throw new DomainCommandException("This Matter - {0} already exists".FormatWith(FileNumber));

            FileNumber = state.FileNumber;
        }

        public void Apply(MatterUpdatedEvent state)
        {
            try
            {
                // Only Updated entries are applied, and a property name with no match on the
                // matter is skipped.
                foreach (var change in state.Changes.Where(s => s.ChangeType == EntityChangeType.Updated))
                {
                    var p = this.GetPropertyDef(change.Property);
                    if (p != null)
                    {
                        // For decimal? targets, Convert.ToDecimal converts numeric or string
                        // values first; a null value becomes 0 this way instead of null.
                        if (p.PropertyType == typeof(decimal?))
                            EntityChanges.SetProperty(this, change.Property, Convert.ToDecimal(change.Value));
                        else
                            EntityChanges.SetProperty(this, change.Property, change.Value);
                    }
                }
            }
            catch (Exception) { throw; }
        }

        public void Apply(MatterTypeAssignedEvent state)
        {
            Type = new RvMatterType(state.Type, state.State);
        }

        public void Apply(MatterCategoryAssignedEvent state)
        {
            Category = state.Category;
        }

        public void Apply(MatterCountryAddedEvent state)
        {
            Country = new RvCountry(state.Country);
        }

        public void Apply(MatterCountryUpdatedEvent state)
        {
            // Changes apply to the existing Country, which stays null until an added event or an
            // ApplyResult call sets it.
            EntityChanges.ApplyChanges(Country, state.Changes);
        }

        public void Apply(MatterFinancialsUpdatedEvent state)
        {
            // Each HasValue-checked amount falls back to 0m when the event lacks it, and the other
            // values pass through as they come.
            Financial = new RvMatterFinancial(
                state.TimeFeesBilledTax.HasValue ? state.TimeFeesBilledTax.Value : 0m,
                state.TimeFeesUnbilledExTax.HasValue ? state.TimeFeesUnbilledExTax.Value : 0m,
                state.CostRecoveryBilledExTax.HasValue ? state.CostRecoveryBilledExTax.Value : 0m,
                state.CostRecoveriesUnbilledIncTax.HasValue ? state.CostRecoveriesUnbilledIncTax.Value : 0m,
                state.TrustBalance.HasValue ? state.TrustBalance.Value : 0m,
                state.ControlledMoneyBalance.HasValue ? state.ControlledMoneyBalance.Value : 0m,
                state.ControlledMoneyBalance.HasValue ? state.ControlledMoneyBalance.Value : 0m,
                state.EstimatedCosts,
                state.BillingMethod,
                state.BilledTimeAndFees,
                state.BilledCostsAndPayments,
                state.BalanceDue,
                state.UnbilledTimeAndFees,
                state.UnbilledCostRecoveries,
                state.UnbilledAnticipatedPayments,
                state.UnbilledOfficePatments,
                state.TrustDeposits,
                state.TrustWithdrawals,
                state.TrustGeneralBalance,
                state.TrustControlledMoneyBalance,
                state.TrustInvestmentBalance,
                state.CostAgreementReceived);
        }

        public void Apply(MatterSubTypeAssignedEvent state)
        {
            SubType = state.SubType;
        }

        public void Apply(LegacyLeapStaffAssociatedWithMatterEvent state)
        {
            GetOrCreateRelationshipsById(state.RelationshipKey, "Staff").Apply(state);
        }

        public void Apply(IndividualAssociatedWithMatterEvent state)
        {
            GetOrCreateRelationshipsById(state.RelationshipKey, state.RelationshipCategory).Apply(state);
        }

        public void Apply(IndividualRelationshipRemoved state)
        {
            // The cast selects the relationship's association overload, so the removal event is
            // handled there as an association.
            GetOrCreateRelationshipsById(state.RelationshipKey, state.RelationshipCategory).Apply((IndividualAssociatedWithMatterEvent)state);
        }

        public void Apply(TopicAssociatedWithMatterEvent state)
        {
            var topic = Topics.FirstOrDefault(f => state.Category == f.GetId());
            if (topic == null)
            {
                topic = new RvTopic(FileNumber, state.Category);
                Topics = Topics.Union(new[] { topic }).ToArray();
            }
            // Description and order are set on every replay, so a repeated event for a known topic
            // updates it in place.
            topic.SetDescription(state.Description);
            topic.SetOrder(state.SortOrder);
        }

        public void Apply(IndividualRelationshipAssociationUpdatedEvent state)
        {
            GetOrCreateRelationshipsById(state.RelationshipKey, state.RelationshipCategory).Apply(state);
        }

        public void Apply(TopicAssociationUpdatedEvent state)
        {
            GetOrCreateTopicsById(state.Category).Apply(state.Changes);
        }

        public void Apply(TopicDataUpdatedEvent state)
        {
            GetOrCreateTopicsById(state.TopicCategory).Apply(state);
        }

        public void Apply(DataFieldAssociatedWithTopicDataEvent state)
        {
            GetOrCreateTopicsById(state.TopicCategory).Apply(state);
        }

        public void Apply(MatterPropertiesAssignedEvent state)
        {
            Properties = new RvMatterProperty(
                state.Properties.Stage,
                state.Properties.FIRB,
                state.Properties.Family,
                state.Properties.Property,
                state.Properties.PropertyLabel);
        }

        public void Apply(DataFieldForTopicDataUpdatedEvent state)
        {
            GetOrCreateTopicsById(state.Category).Apply(state);
        }

        public void Apply(AgendaAssociatedWithMatter state)
        {
            // Replaying an association event adds its agenda without logging.
            var trackChanges = _trackChanges;
            // The old flag is saved and restored instead of being set back to true, so a replay
            // that already runs with tracking off stays off.
            _trackChanges = false;
            this.GetOrCreateAgendasById(state.Category, state.Description, state.Type)
                .UpdateAgenda(state.SystemCritical, state.Completed, state.MatterDate, state.SortOrder);
            _trackChanges = trackChanges;
        }

        public void Apply(AgendaUpdatedEvent state)
        {
            // The cast routes the update through the association handler, which finds or creates
            // the agenda by its key and overwrites its values.
            Apply((AgendaAssociatedWithMatter)state);
        }

        public void Apply(IndividualsAssociationWithMatterRemovedEvent state)
        {
            // The relationship is fetched, or created, so that the removal can be applied. It is
            // dropped from the matter once it holds no parties.
            var rel = GetOrCreateRelationshipsById(state.RelationshipKey, state.RelationshipCategory);
            rel.Apply(state);
            if (rel.PartyCount() == 0) RemoveRelationship(state.RelationshipKey);
        }

        public void Apply(OrganisationRelationshipAssociationUpdatedEvent state)
        {
            GetOrCreateRelationshipsById(state.RelationshipKey, state.RelationshipCategory).Apply(state);
        }

        public void Apply(OrganisationAssociatedWithMatterEvent state)
        {
            GetOrCreateRelationshipsById(state.RelationshipKey, state.RelationshipCategory).Apply(state);
        }

        public void Apply(OrganisationsAssociationWithMatterRemovedEvent state)
        {
            var rel = GetOrCreateRelationshipsById(state.RelationshipKey, state.RelationshipCategory);
            rel.Apply(state);
            if (rel.PartyCount() == 0) RemoveRelationship(state.RelationshipKey);
        }

        public void Apply(MatterDeletedEvent state)
        {
            Delete(false);
        }
        public void Apply(MatterDocumentAdded state)
        {
            // Counts move by one per event and read as documents added minus removed since the
            // last reset.
            DocumentCount++;
        }

        public void Apply(MatterDocumentRemoved state)
        {
            DocumentCount--;
        }

        public void Apply(MatterMessageAdded state)
        {
            MessageCount++;
        }

        public void Apply(Domain.Client.Matter.Events.MatterMessageDeletedEvent state)
        {
            MessageCount--;
        }
        #endregion Event Handlers

        public override void ApplyChange(ITenantDomainEvent @event)
        {
            // Cases are tested in order and the first match wins, so an event derived from an
            // earlier case's type lands in that case. The nested checks then run the subtype's own
            // handler after the base handler. An event that matches no case is ignored.
            switch (@event)
            {
                case ContactAssociatedWithOrganisationInMatterRelationshipEvent state: Apply(state); break;
                case MatterCreatedEvent state: Apply(state); break;
                case MatterUpdatedEvent state:
                    Apply(state);
                    switch (@event)
                    {
                        // A MatterCountryUpdatedEvent reaching here has its changes applied first
                        // as property changes on the matter, then again on Country.
                        case MatterCountryUpdatedEvent s: Apply(s); break;
                    }
                    break;

                case MatterTypeAssignedEvent state: Apply(state); break;
                case MatterCategoryAssignedEvent state: Apply(state); break;
                case MatterCountryAddedEvent state: Apply(state); break;
                case MatterFinancialsUpdatedEvent state: Apply(state); break;
                case MatterSubTypeAssignedEvent state: Apply(state); break;
                case LegacyLeapStaffAssociatedWithMatterEvent state: Apply(state); break;
                case IndividualAssociatedWithMatterEvent state:
                    Apply(state);
                    // A removal event that is also an association event runs the association
                    // handler first and its removal handler second. The individuals removal can
                    // then drop a relationship left with no parties.
                    if (@event is IndividualsAssociationWithMatterRemovedEvent removed) Apply(removed);
                    if (@event is IndividualRelationshipRemoved relationshipRemoved) Apply(relationshipRemoved);
                    break;

                case TopicAssociatedWithMatterEvent state: Apply(state); break;
                case IndividualRelationshipAssociationUpdatedEvent state: Apply(state); break;
                case TopicAssociationUpdatedEvent state:
                    Apply(state);
                    switch (@event)
                    {
                        case DataFieldForTopicDataUpdatedEvent s: Apply(s); break;
                    }
                    break;
                case TopicDataUpdatedEvent state: Apply(state); break;
                case DataFieldAssociatedWithTopicDataEvent state: Apply(state); break;
                case MatterPropertiesAssignedEvent state: Apply(state); break;
                case AgendaAssociatedWithMatter state:
                    Apply(state);
                    switch (@event)
                    {
                        // An AgendaUpdatedEvent reaches the association handler twice, once
                        // directly and once through Apply(AgendaUpdatedEvent), with the same
                        // values.
                        case AgendaUpdatedEvent s: Apply(s); break;
                    }
                    break;
                case OrganisationRelationshipAssociationUpdatedEvent state: Apply(state); break;
                case OrganisationAssociatedWithMatterEvent state:
                    Apply(state);
                    switch (@event)
                    {
                        // As with individuals, the association handler runs before the removal,
                        // which may drop the emptied relationship.
                        case OrganisationsAssociationWithMatterRemovedEvent s: Apply(s); break;
                    }
                    break;
                case MatterDeletedEvent state: Apply(state); break;
                case MatterDocumentAdded state: Apply(state); break;
                case MatterDocumentRemoved state: Apply(state); break;
                case MatterMessageAdded state: Apply(state); break;
                case Domain.Client.Matter.Events.MatterMessageDeletedEvent state: Apply(state); break;
            }
        }
    }
}
