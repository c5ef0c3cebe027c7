/*
 * An admin-only query that returns the matter summary column layouts, each paired with its role
 * name.
 */
using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Client.App.User.Model;

namespace MelnoMex.BelvoVio.Client.App.User.Queries
{
    /// <summary>
    /// Requires the same TenantAdmin permission as ConfigureMatterSummaryForRole, which stores
    /// these role layouts.
    /// </summary>
    [RvPermission(Demand = RvOpPermission.TenantAdmin)]
    public class LookupMatterSummaryRoleConfigurations : UserQry<MatterSummaryRoleConfig[]>
    {
        public LookupMatterSummaryRoleConfigurations() : base(null, null) { }

        public LookupMatterSummaryRoleConfigurations(string tenant, string userName) : base(tenant, userName)
        {
        }
    }

    /// <summary>
    /// Has only the two-argument constructor, and both setters are private, so the role name and
    /// the array reference stay fixed after construction, though the array's elements can still be
    /// changed.
    /// </summary>
    public class MatterSummaryRoleConfig
    {
        public string RoleName { get; private set; }

        public MatterSummaryColumnConfiguration[] ColConfig { get; private set; }

        public MatterSummaryRoleConfig(string roleName, MatterSummaryColumnConfiguration[] colConfig)
        {
            this.RoleName = roleName;
            this.ColConfig = colConfig;
        }
    }
}
