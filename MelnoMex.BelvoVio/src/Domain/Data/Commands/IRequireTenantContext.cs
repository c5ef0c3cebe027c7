namespace MelnoMex.BelvoVio.Domain.Data.Commands
{
    /// <summary>
    /// A message that must name its tenant before it is handled.
    /// </summary>
    public interface IRequireTenantContext
    {
        string Tenant { get; }

        bool HasTenantSpecified();

        void AssignTenant(string tenant);
    }
}
