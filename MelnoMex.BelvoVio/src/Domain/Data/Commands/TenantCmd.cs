/*
 * A base command bound to a tenant and given a fresh GUID string Id when created. AssignTenant
 * overwrites the tenant with no checks, and HasTenantSpecified treats a blank or whitespace tenant
 * as unset.
 */
using System;
using MelnoMex.Interfaces.Client.Commands;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Data.Commands
{
    public class TenantCmd<T> : IDomainCommand<T>
    {

        public string Id { get; private set; }

        public string Tenant { get; private set; }

        public TenantCmd(string tenant)
        {
            Tenant = tenant;

            Id = Guid.NewGuid().ToString();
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
