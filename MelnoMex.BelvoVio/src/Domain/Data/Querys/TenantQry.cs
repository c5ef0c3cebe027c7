/*
 * A base query bound to a tenant, with its own GUID string Id per instance. As with TenantCmd, a
 * blank tenant counts as unset and AssignTenant replaces the tenant without checks.
 */
using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using System;

namespace MelnoMex.BelvoVio.Domain.Data.Querys
{
    public class TenantQry<TResult> : IDomainQuery<TResult>
    {
        public string Id { get; private set; }

        public string Tenant { get; private set; }


        public TenantQry(string tenant)
        {
            Id = Guid.NewGuid().ToString();

            Tenant = tenant;
        }

        public bool HasTenantSpecified()
        {
            return !string.IsNullOrWhiteSpace(Tenant);
        }

        public void AssignTenant(string tenant)
        {
            Tenant = tenant;
        }
    }
}
