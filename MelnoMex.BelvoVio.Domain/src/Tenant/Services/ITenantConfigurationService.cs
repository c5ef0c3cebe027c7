/*
 * Tenant configuration operations, all returned as observables: reading service and publisher
 * settings, setting a publisher's firewall address, deleting publishers, creating tenants for
 * provisioning, and getting or setting the source system and app redirection host.
 */
using System;
using System.Reactive;
using MelnoMex.Interfaces.Client.Configuration;

namespace MelnoMex.BelvoVio.Domain.Tenant.Services
{
    public interface ITenantConfigurationService
    {
        IObservable<TenantServicesConfiguration> GetServicesForTenant(string tenant);
        IObservable<ITenantPublisherConfiguration> GetPublisherServicesForTenant(string tenant);
        /// <summary>
        /// Unit results only signal completion and carry no data.
        /// </summary>
        IObservable<Unit> SetFirewallForPublisher(string tenant, string ipAddress);
        IObservable<Unit> DeletePublisher(string tenant);
        IObservable<Unit> CreateTenantForProvisioning(string tenant);
        IObservable<Unit> SetSourceSystem(string tenant, Client.SourceSystems sourceSystem);
        IObservable<Client.SourceSystems> GetSourceSystem(string tenant);
        IObservable<Unit> SetAppRedirectionForTenant(string tenant, string destinationHost);
    }
}
