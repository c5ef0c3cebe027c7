/*
 * Carries an individual party's personal details, keyed by a name key. The full constructor fills
 * every detail. The short constructors set only the name key, with or without a tenant, and leave
 * the other details null.
 */
using System;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	public  class IndividualCreatedEvent : TenantDomainEvent, IPartyEvent
	{
		public string FirstName { get; private set; }

		public string LastName{ get; private set; }

		public string MiddleName { get; private set; }

		public string Initials { get; private set; }

		public string Title { get; private set; }

		public string Salutation { get; private set; }

		public string NameKey { get; private set; }

		public DateTime? DateOfBirth { get; private set; }

		/// <summary>
		/// Does not chain to a base constructor explicitly, so the tenant is whatever
		/// TenantDomainEvent's parameterless constructor leaves it as.
		/// </summary>
		public IndividualCreatedEvent(string firstName,
			string lastName,
			string middleName,
			string initials,
			string title,
			string salutation,
			string nameKey, 
            DateTime? dateOfBirth)
		{
			FirstName = firstName;
			LastName = lastName;
			MiddleName = middleName;
			Initials = initials;
			Title = title;
			Salutation = salutation;
			NameKey = nameKey;
            DateOfBirth = dateOfBirth;
		}


		public IndividualCreatedEvent() : base(null)
		{}

        public IndividualCreatedEvent(string tenant, string nameKey) : base(tenant)
        {
            NameKey = nameKey;
        }

        /// <summary>
        /// Same as the tenant overload but with a null tenant.
        /// </summary>
        public IndividualCreatedEvent(string nameKey) : base(null)
        {
            NameKey = nameKey;
        }
    }
}
