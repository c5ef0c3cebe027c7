/*
 * Carries an organisation party's names, ACN, ABN, organisation type and business type, keyed by a
 * name key. The full constructor sets all of them with a null tenant. The two short constructors
 * set only the name key, one of them also taking a tenant, and leave the other details null.
 */
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	public  class OrganisationCreatedEvent : TenantDomainEvent, IPartyEvent
	{
		public string LastName { get; private set; }

		public string LongName { get; private set; }

		public string TradingName { get; private set; }

		public string CompanyName { get; private set; }

		public string ACN { get; private set; }

		public string ABN { get; private set; }

		/// <summary>
		/// Set by the full constructor or on deserialization.
		/// </summary>
		public string OrganisationType { get; private set; }

		public string BusinessType { get; private set; }

		public string NameKey { get; private set; }


		/// <summary>
		/// Does not chain explicitly, unlike the name-key constructors, which pass a tenant or
		/// null.
		/// </summary>
		public OrganisationCreatedEvent()
		{
		}

		/// <summary>
		/// Note the parameter order: businessType comes before organisationType.
		/// </summary>
		public OrganisationCreatedEvent(string lastName,
			string longName,
			string tradingName,
			string companyName, 
			string acn,
			string abn,
			string businessType,
			string organisationType,
			string nameKey) : base(null)
		{
			LastName = lastName;
			LongName = longName;
			TradingName = tradingName;
			CompanyName = companyName;
			ACN = acn;
			ABN = abn;
			BusinessType = businessType;
			NameKey = nameKey;
			OrganisationType = organisationType;
		}

		/// <summary>
		/// Only the tenant and name key are set; every descriptive field stays null.
		/// </summary>
		public OrganisationCreatedEvent(string tenant, string nameKey) : base(tenant)
		{
			NameKey = nameKey;
		}

	    public OrganisationCreatedEvent(string nameKey) : base(null)
	    {
            NameKey = nameKey;
        }
	}
}
