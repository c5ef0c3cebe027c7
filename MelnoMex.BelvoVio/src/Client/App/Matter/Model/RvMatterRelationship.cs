/*
 * Models one relationship on a matter as a set of parties: individual refs and organisation refs,
 * with contacts nested under organisations. It is built from query results (ApplyResult) or by
 * replaying sync events (Apply). Both paths funnel into the Create, Get and Remove association
 * helpers. Each party is identified by its matterNameKey; adding a key that is already present is
 * ignored. The arrays are rebuilt on every change rather than modified in place. Lookups and
 * removals differ on a missing key: individuals yield null or false, while organisations throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvMatterRelationship : IRvdMatterRelationship, IRvMatterRelationship
    {
        public string FileNumber { get; protected set; }
        public string Category { get; protected set; }
        public byte RelationshipRole { get; protected set; }
        public string Description { get; protected set; }
        public string LongDescription { get; protected set; }
        public float? SortOrder { get; protected set; }
        public string Notes { get; protected set; }
        public string Reference { get; set; }

        public int RelationshipKey { get; protected set; }
        /// <summary>
        /// Both arrays are replaced wholesale on each add or remove. They are null after the
        /// parameterless constructor, so they must be set before any method reads them.
        /// </summary>
        public RvOrganisationRef[] OrganisationRefs { get; protected set; }
        public RvIndividualRef[] IndividualRefs { get; protected set; }

        public RvMatterRelationship() { }

        public RvMatterRelationship(string fileNumber, string category, int relationshipID)
        {
            FileNumber = fileNumber;
            Category = category;
            RelationshipKey = relationshipID;
            OrganisationRefs = new RvOrganisationRef[] { };
            IndividualRefs = new RvIndividualRef[] { };
        }

        /// <summary>
        /// Counts only top-level refs; contacts nested inside organisations are not included. For
        /// example, 2 organisations holding 3 contacts plus 1 individual gives 3.
        /// </summary>
        public int PartyCount()
        {
            return OrganisationRefs.Length + IndividualRefs.Length;
        }

        public void Apply(IEnumerable<EntityChange> changes)
        {
           EntityChanges.ApplyChanges(this, changes);
        }

        public void SpecifyRole(RelationshipRoleType role)
        {
            RelationshipRole = (byte)role;
        }

        /// <summary>
        /// Marks the relationship as Staff first, then adds one individual per row with an empty
        /// reference string.
        /// </summary>
        public void ApplyResult(List<rrl_MatterStaffResult> result)
        {
            SpecifyRole(RelationshipRoleType.Staff);

            foreach (var staffMember in result)
            {
                // Each staff row is keyed by its NameID, so the duplicate check in
                // CreateIndividualAssociation drops only a repeated staff member.
                CreateIndividualAssociation(staffMember.NameID.ToString(), staffMember.MatterRole, "", staffMember.NameID, staffMember.Sequence);

            }
           
        }

        public void ApplyResult(RjStaff result)
        {
            SpecifyRole(RelationshipRoleType.Staff);           
            CreateIndividualAssociation(result.ID.ToString(), result.MatterRole, "", result.ID, result.SortOrder);
        }

        /// <summary>
        /// Sets only the role and descriptions; no parties are added.
        /// </summary>
        public void ApplyResult(RjClientRelationship result)
        {
           SpecifyRole(RelationshipRoleType.Client);
           Description = result.Description;
           LongDescription = result.LongDescription;
           
        }
       

        /// <summary>
        /// A null type is stored as the text "null". If a ref with the same matterNameKey already
        /// exists, the call returns without change, so the first arrival wins even when later data
        /// differs. For example, with keys {5,7}, adding 7 changes nothing and adding 9 gives
        /// {5,7,9}, with the new ref appended last.
        /// </summary>
        public void CreateIndividualAssociation(string nameKey, string type, string reference, int matterNameKey, float? sortOrder)
        {
            if (type == null)
            {
                type = "null";
            }
            if (IndividualRefs.FirstOrDefault(i => i.MatterNameKey == matterNameKey) != null)
            {
                return;
            }

            IndividualRefs = IndividualRefs.Union(new[] { new RvIndividualRef(nameKey, type, reference, matterNameKey, sortOrder) }).ToArray();
        }

        /// <summary>
        /// Same rules as CreateIndividualAssociation, applied to organisation refs.
        /// </summary>
        public void CreateOrganisationAssociation(string nameKey, string type, string reference, int matterNameKey, float? sortOrder)
        {
            if (type == null)
            {
                type = "null";
            }
            if (OrganisationRefs.FirstOrDefault(i=>i.MatterNameKey==matterNameKey) != null)
            {
                return;
            }

            OrganisationRefs = OrganisationRefs.Union(new [] { new RvOrganisationRef(nameKey, type, reference, matterNameKey, sortOrder) }).ToArray();
        }

        /// <summary>
        /// Returns null when no individual has the key; the organisation lookup below throws
        /// instead.
        /// </summary>
        public RvIndividualRef GetIndividualAssociation(int matterNameKey)
        {
            return IndividualRefs.FirstOrDefault(i => i.MatterNameKey == matterNameKey);
        }

        public RvOrganisationRef GetOrganisationAssociation(int matterNameKey)
        {
            var found = OrganisationRefs.FirstOrDefault(i => i.MatterNameKey == matterNameKey);
            if (found==null)
            {
                throw new Exception(String.Format("Organisation key:'{0}' does not exist", matterNameKey));
            }
            return found;
        }

        /// <summary>
        /// Returns false rather than throwing when the key is absent. The removal handler for
        /// individuals relies on this result to fall back to organisation contacts.
        /// </summary>
        public bool RemoveIndividualAssociation(int matterNameKey)
        {
            var found = IndividualRefs.FirstOrDefault(i => i.MatterNameKey == matterNameKey);
            if (found==null)
            {
                return false;
            }
            IndividualRefs = IndividualRefs.Except(new [] { found }).ToArray();
            return true;
        }

        /// <summary>
        /// Throws when the key is absent, so an organisation removal event for an unknown
        /// organisation fails.
        /// </summary>
        public void RemoveOrganisationAssociation(int matterNameKey)
        {
            var found = OrganisationRefs.FirstOrDefault(i => i.MatterNameKey == matterNameKey);
            if (found==null)
            {
                throw new Exception(String.Format("Organisation key:'{0}' does not exist", matterNameKey));
            }
            OrganisationRefs = OrganisationRefs.Except(new [] { found }).ToArray();
        }

        /// <summary>
        /// Returns the first organisation whose Type exactly equals the category and which holds a
        /// contact with the key, or null when none matches.
        /// </summary>
        public RvOrganisationRef GetOrganisationByContact(int matterNameKey, string category)
        {
            foreach (var item in OrganisationRefs)
            {
                if (item.Type.Equals(category))
                {
                    foreach (var contact in item.ClientContacts)
                    {
                        if (contact.MatterNameKey == matterNameKey)
                            return item;
                    }
                }
            }
            return null; ;
        }

        /// <summary>
        /// Unlike the plain individual event, this one also switches the relationship role to
        /// Staff.
        /// </summary>
        public void Apply(LegacyLeapStaffAssociatedWithMatterEvent state)
        {
            SpecifyRole(RelationshipRoleType.Staff);
            CreateIndividualAssociation(state.NameKey, state.Type, state.Reference, state.MatterNameKey, state.SortOrder);
        }

        public void Apply(IndividualAssociatedWithMatterEvent state)
        {
            CreateIndividualAssociation(state.NameKey, state.IndividualCategory, state.Reference, state.MatterNameKey, state.SortOrder);
        }

        /// <summary>
        /// Overwrites only relationship-level fields; the party arrays are untouched.
        /// </summary>
        public void Apply(IndividualRelationshipAssociationUpdatedEvent state)
        {
            Category = state.RelationshipCategory;
            RelationshipRole = state.RelationshipRole;
            Description = state.Description;
            LongDescription = state.LongDescription;
            Notes = state.Notes;
            SortOrder = state.SortOrder;
        }

        /// <summary>
        /// Requires the individual to exist. GetIndividualAssociation returns null for an unknown
        /// key, so the assignment then throws NullReferenceException.
        /// </summary>
        public void Apply(NameTypeUpdatedEvent state)
        {
            var ind = GetIndividualAssociation(state.MatterNameKey);
            ind.Type = state.Type;
        }

        /// <summary>
        /// First tries a top-level individual. Failing that, it looks for an organisation contact
        /// of the given category. If neither exists, the event has no effect.
        /// </summary>
        public void Apply(IndividualsAssociationWithMatterRemovedEvent state)
        {
            if (RemoveIndividualAssociation(state.MatterNameKey))
            {
                return;
            }
            var organisation = GetOrganisationByContact(state.MatterNameKey, state.IndividualCategory);
            if (organisation != null)
            {
                organisation.RemoveContact(state.MatterNameKey);
            }
        }

        public void Apply(OrganisationAssociatedWithMatterEvent state)
        {
            CreateOrganisationAssociation(state.NameKey, state.OrganisationCategory, state.Reference, state.MatterNameKey,  state.SortOrder);
        }

        /// <summary>
        /// A null category becomes "null", matching how organisations are created. An unknown key
        /// throws inside GetOrganisationAssociation.
        /// </summary>
        public void Apply(OrganisationNameTypeUpdatedEvent state)
        {
            var org = GetOrganisationAssociation(state.MatterNameKey);
            org.Type = state.OrganisationCategory ?? "null";
        }

        public void Apply(OrganisationRelationshipAssociationUpdatedEvent state)
        {
            Category = state.RelationshipCategory;
            RelationshipRole = state.RelationshipRole;
            Description = state.Description;
            LongDescription = state.LongDescription;
            Notes = state.Notes;
            SortOrder = state.SortOrder;
        }

        public void Apply(OrganisationsAssociationWithMatterRemovedEvent state)
        {
            RemoveOrganisationAssociation(state.MatterNameKey);
        }

        /// <summary>
        /// Throws if the organisation is absent. Otherwise the contact is fetched or created under
        /// that organisation.
        /// </summary>
        public void Apply(ContactAssociatedWithOrganisationInMatterRelationshipEvent state)
        {
            GetOrganisationAssociation(state.OrganisationMatterNameKey).GetOrCreateClientContact(state.ContactNameKey, state.ContactMatterNameKey);
        }
    }
}
