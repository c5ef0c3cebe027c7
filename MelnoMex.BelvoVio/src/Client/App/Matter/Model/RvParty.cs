/*
 * Aggregate holding a tenant's individuals and organisations in two arrays, which are rebuilt
 * rather than mutated on every add or remove. Events arrive at ApplyChange, which matches them by
 * runtime type and hands each to a typed Apply overload. Each overload resolves the party by name
 * key through GetOrCreateIndividualsById or GetOrCreateOrganisationsById, creating an empty party
 * when the key is new, and then lets that party apply the event. Staff query results are folded in
 * the same way through the ApplyResult overloads. Name keys, compared with ordinal case-sensitive
 * string equality, serve as identity for add, remove and lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
	public class RvParty : RvAggregateRoot
	{
		/// <summary>
		/// Starts empty and is replaced, never changed in place, by each add, remove or implicit
		/// creation.
		/// </summary>
		public RvIndividual[] Individuals { get; private set; }

		public RvOrganisation[] Organisations { get; private set; }


		/// <summary>
		/// Both arrays start empty so the LINQ lookups below never run over a null array.
		/// </summary>
		public RvParty()
		{
			Individuals = new RvIndividual[] {};
			Organisations = new RvOrganisation[] {};
		}


		/// <summary>
		/// Chains to the parameterless constructor first, so the arrays exist before the tenant is
		/// set.
		/// </summary>
		public RvParty(string tenant) : this()
		{
			Tenant = tenant;
		}


		/// <summary>
		/// Rejects a second individual with the same name key. For example, adding key "12" when
		/// "12" is present throws ArgumentException quoting the new individual's first and last
		/// name. Unlike GetOrCreateIndividualsById, it does not check for a blank key.
		/// </summary>
		public void AddIndividual(RvIndividual individual)
		{
			if (Individuals.Any(i => i.NameKey == individual.NameKey))
			{
				throw new ArgumentException(
					"There is already an individual with the name '{0} {1}' with the name key '{2}'".FormatWith(
						individual.Name.FirstName, individual.Name.LastName, individual.NameKey));
			}

			// Concat plus ToArray builds a new array with the individual last; references to the
			// old array keep the old contents.
			Individuals = Individuals.Concat(new[] {individual}).ToArray();
		}


		/// <summary>
		/// Matches by name key rather than by reference, so any entry with that key is dropped. An
		/// unknown key leaves the contents unchanged.
		/// </summary>
		public void RemoveIndividual(RvIndividual individual)
		{
			Individuals = Individuals.Where(i => i.NameKey != individual.NameKey).ToArray();
		}

        /// <summary>
        /// Same duplicate-key rule as AddIndividual, with the message built from the company name.
        /// </summary>
        public void AddOrganisation(RvOrganisation organisation)
        {
            if (Organisations.Any(i => i.NameKey == organisation.NameKey))
            {
                throw new ArgumentException(
                    "There is already an organisation with the name '{0}' with the name key '{1}'".FormatWith(
                        organisation.CompanyName, organisation.NameKey));
            }

            Organisations = Organisations.Concat(new[] { organisation }).ToArray();
        }


        public void RemoveOrganisation(RvOrganisation organisation)
        {
            Organisations = Organisations.Where(i => i.NameKey != organisation.NameKey).ToArray();
        }

        /// <summary>
        /// Folds each staff row into the individual whose name key is the row's NameID as a string,
        /// creating the individual if absent. For example, NameID 42 targets key "42". A row that
        /// yields a blank key throws midway, and rows already processed stay applied.
        /// </summary>
        public void ApplyResult(List<rrl_MatterStaffResult> result)
        {
            foreach (var r in result)
            {
                GetOrCreateIndividualsById(r.NameID.ToString()).ApplyResult(r);
            }
        }

        /// <summary>
        /// Same as the overload above, keyed by the staff row's ID in string form.
        /// </summary>
        public void ApplyResult(List<RjStaff> result)
        {
            foreach (var r in result)
            {
                GetOrCreateIndividualsById(r.ID.ToString()).ApplyResult(r);
            }
        }

        /// <summary>
        /// Returns the existing individual with exactly this key, or appends and returns a new
        /// RvIndividual built from the key with a null second argument. Blank keys throw
        /// NullReferenceException before any lookup.
        /// </summary>
        public RvIndividual GetOrCreateIndividualsById(string nameKey)
        {
            if (nameKey.IsNullOrWhitespace())
            {
                throw new NullReferenceException("Cannot add individual without specifying a firstname or lastname");
            }

            var individual = Individuals.FirstOrDefault(i => i.NameKey == nameKey);

            if (individual != null)
            {
                return individual;
            }

            var rvIndividual = new RvIndividual(nameKey, null);
            Individuals = Individuals.Concat(new[] { rvIndividual }).ToArray();

            return rvIndividual;
        }

        /// <summary>
        /// Unlike RemoveIndividual, fails loudly: a blank key or a key with no matching individual
        /// throws a plain Exception.
        /// </summary>
        public void RemoveIndividualsById(string nameKey)
        {
            if (nameKey.IsNullOrWhitespace())
            {
                throw new Exception("Cannot remove individual without a firstname or lastname");
            }

            var individual = Individuals.FirstOrDefault(i => i.NameKey == nameKey);

            if (individual == null)
            {
                throw new Exception(
                    "No individual key:'{0}' found in '{1}:{2}' to remove".FormatWith(
                        nameKey));
            }

            RemoveIndividual(individual);
        }

        /// <summary>
        /// Each individual Apply overload follows one pattern: resolve or create the individual for
        /// the event's name key, then let RvIndividual apply the event itself.
        /// </summary>
        public void Apply(IndividualCreatedEvent state)
        {
            GetOrCreateIndividualsById(state.NameKey).Apply(state);
        }

        public void Apply(EmailAssignedToPartyEvent state)
        {
            GetOrCreateIndividualsById(state.NameKey).Apply(state);
        }

        public void Apply(NameUpdatedEvent state)
        {
            GetOrCreateIndividualsById(state.NameKey).Apply(state);
        }

        public void Apply(IndividualInfoUpdatedEvent state)
        {
            GetOrCreateIndividualsById(state.NameKey).Apply(state);
        }

        public void Apply(IndividualBirthdayAssignedEvent state)
        {
            GetOrCreateIndividualsById(state.NameKey).Apply(state);
        }

        public void Apply(AddressCreatedEvent state)
        {
            GetOrCreateIndividualsById(state.NameKey).Apply(state);
        }

        public void Apply(EmailUpdatedForPartyEvent state)
        {
            GetOrCreateIndividualsById(state.NameKey).Apply(state);
        }

        public void Apply(PhoneNumberUpdatedForParty state)
        {
            GetOrCreateIndividualsById(state.NameKey).Apply(state);
        }

        /// <summary>
        /// Rather than passing the event through, builds a fresh RvName from first and last name
        /// and gives it to the individual.
        /// </summary>
        public void Apply(NameChangedEvent state)
        {
            GetOrCreateIndividualsById(state.NameKey).GiveName(new RvName(state.FirstName, state.LastName));
        }

        /// <summary>
        /// Organisation counterpart of GetOrCreateIndividualsById. Here a blank key throws a plain
        /// Exception, and new organisations are built from the key alone.
        /// </summary>
        public RvOrganisation GetOrCreateOrganisationsById(string nameKey)
        {
            if (nameKey.IsNullOrWhitespace())
            {
                throw new Exception("Cannot add organisation without specifying a nameKey");
            }

            var organisation = Organisations.FirstOrDefault(i => i.NameKey == nameKey);

            if (organisation != null)
            {
                return organisation;
            }

            var rvOrganisation = new RvOrganisation(nameKey);
            Organisations = Organisations.Concat(new[] { rvOrganisation }).ToArray();

            return rvOrganisation;
        }

        /// <summary>
        /// Throws for a blank key or an unknown key, then removes by name key.
        /// </summary>
        public void RemoveOrganisationsById(string nameKey)
        {
            if (nameKey.IsNullOrWhitespace())
            {
                throw new Exception("Cannot remove organisation without a nameKey");
            }

            var organisation = Organisations.FirstOrDefault(i => i.NameKey == nameKey);

            if (organisation == null)
            {
                throw new Exception(
                    "No organisation key:'{0}' found in '{1}:{2}' to remove".FormatWith(
                        nameKey));
            }

            RemoveOrganisation(organisation);
        }

        /// <summary>
        /// Organisation overloads mirror the individual ones: resolve or create by name key, then
        /// delegate to RvOrganisation.
        /// </summary>
        public void Apply(OrganisationCreatedEvent state)
        {
            GetOrCreateOrganisationsById(state.NameKey).Apply(state);
        }

        public void Apply(OrganisationCompanyNameAssignedEvent state)
        {
            GetOrCreateOrganisationsById(state.NameKey).Apply(state);
        }

        public void Apply(OrganisationInfoUpdatedEvent state)
        {
            GetOrCreateOrganisationsById(state.NameKey).Apply(state);
        }

        public void Apply(OrganisationNameUpdatedEvent state)
        {
            GetOrCreateOrganisationsById(state.NameKey).Apply(state);
        }

        /// <summary>
        /// Builds an RvName from the company name alone.
        /// </summary>
        public void Apply(OrganisationNameChangedEvent state)
        {
            GetOrCreateOrganisationsById(state.NameKey).GiveName(new RvName(state.CompanyName));
        }

        public void Apply(OrganisationAddressCreatedEvent state)
        {
            GetOrCreateOrganisationsById(state.NameKey).Apply(state);
        }

        public void Apply(OrganisationPhoneNumberUpdatedForParty state)
        {
            GetOrCreateOrganisationsById(state.NameKey).Apply(state);
        }

        public void Apply(OrganisationEmailAssignedToPartyEvent state)
        {
            GetOrCreateOrganisationsById(state.NameKey).Apply(state);
        }



        /// <summary>
        /// Dispatches on runtime type, and the first matching case wins, so a subclass is caught by
        /// its base type's case. An event matching no case is ignored without error.
        /// </summary>
        public override void ApplyChange(ITenantDomainEvent @event)
        {
            switch (@event)
            {
                // IndividualInfoUpdatedEvent derives from IndividualCreatedEvent and lands here.
                // An info update for key "7" first runs Apply(IndividualCreatedEvent), then
                // Apply(IndividualInfoUpdatedEvent), both on the same individual.
                case IndividualCreatedEvent c:
                {
                    Apply(c);
                    if (@event is IndividualInfoUpdatedEvent info)
                    {
                        Apply(info);
                    }
                    break;
                }

                case EmailAssignedToPartyEvent c:
                {
                    Apply(c);
                    break;
                }
                    

                // When the event is also an EmailUpdatedForPartyEvent, the email overload runs
                // before the name overload.
                case NameUpdatedEvent c:
                {
                        if (@event is EmailUpdatedForPartyEvent email)
                        {
                            Apply(email);
                        }
                        Apply(c);
                        break;
                }
                    

                case IndividualBirthdayAssignedEvent c:
                {
                    Apply(c);
                    break;
                }
                    

                case AddressCreatedEvent c:
                {
                    Apply(c);
                    break;
                }
                    

                case PhoneNumberUpdatedForParty c:
                {
                    Apply(c);
                    break;
                }
                    

                case NameChangedEvent c:
                {
                    Apply(c);
                    break;
                }


                // OrganisationInfoUpdatedEvent derives from OrganisationCreatedEvent, so it is
                // applied first as a creation and then through its own overload.
                case OrganisationCreatedEvent c:
                {
                    Apply(c);
                    if (@event is OrganisationInfoUpdatedEvent info)
                    {
                        Apply(info);
                    }
                    break;
                }

                case OrganisationCompanyNameAssignedEvent c:
                {
                    Apply(c);
                    break;
                }


                case OrganisationNameUpdatedEvent c:
                {
                    Apply(c);
                    break;
                }


                case OrganisationNameChangedEvent c:
                {
                    Apply(c);
                    break;
                }


                case OrganisationAddressCreatedEvent c:
                {
                    Apply(c);
                    break;
                }


                case OrganisationPhoneNumberUpdatedForParty c:
                {
                    Apply(c);
                    break;
                }


                case OrganisationEmailAssignedToPartyEvent c:
                {
                    Apply(c);
                    break;
                }
            }
        }
    }
}
