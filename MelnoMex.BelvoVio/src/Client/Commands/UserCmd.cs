using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Client.Commands
{
    public class UserCmd<T> : TenantCmd<T>, IRequireUserContext, IUserCmd
    {
        /// <summary>
        /// Tenant and user start unset, for serializers and commands that get them later.
        /// </summary>
        public UserCmd() : this(null, null) { }

        public UserCmd(string tenant, string userName) : base(tenant)
        {
            UserName = userName;
        }

        public string UserName { get; private set; }

        public bool HasUserSpecified()
        {
            // A name that is empty or only whitespace counts as unspecified, the same rule as
            // UserQry.
            return !UserName.IsNullOrWhitespace();
        }

        public void ForUser(string userName)
        {
            UserName = userName;
        }
    }
}
