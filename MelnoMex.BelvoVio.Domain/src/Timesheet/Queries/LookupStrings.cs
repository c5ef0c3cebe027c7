/*
 * Abstract tenant query returning T[]. Subclasses pass the tenant and a LookupTypeDescription
 * through the constructor.
 */
using MelnoMex.BelvoVio.Domain.Data.Querys;

namespace MelnoMex.BelvoVio.Domain.Timesheet.Queries
{
    public abstract class LookupStrings<T> : TenantQry<T[]>
    {
        public string LookupTypeDescription
        {
            get;
            set;
        }
        protected LookupStrings(string tenant, string lookupTypeDescription)
            : base(tenant)
        {
            LookupTypeDescription = lookupTypeDescription;
        }
    }
}
