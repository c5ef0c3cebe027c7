/*
 * An anonymous query for a tenant's service configuration. The parameterless constructor passes a
 * null tenant to the base.
 */
namespace MelnoMex.BelvoVio.Domain.Client.User.Queries
{
    using MelnoMex.Interfaces.Client.Configuration;
    using MelnoMex.BelvoVio.Domain.Commanding;

    public class LookupServiceConfiguration : AnonymousQry<TenantServicesConfiguration>
    {
		public LookupServiceConfiguration()
			: base(null)
		{}

        public LookupServiceConfiguration(string tenant) : base(tenant) 
		{}
	}
}
