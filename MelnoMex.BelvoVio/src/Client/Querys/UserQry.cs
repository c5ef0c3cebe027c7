using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Data.Querys;

namespace MelnoMex.BelvoVio.Client.Querys
{
    public class UserQry<T> : TenantQry<T>, IRequireUserContext
    {
        public string UserName { get; private set; }
        
        /// <summary>
        /// Tenant and user start unset, for serializers and queries that get them later.
        /// </summary>
        public UserQry() : this(null, null) { }

        public UserQry(string tenant, string userName) : base(tenant)
        {
            UserName = userName;
        }

        /// <summary>
        /// A name that is empty or only whitespace counts as no user.
        /// </summary>
        public bool HasUserSpecified()
        {
            return !string.IsNullOrWhiteSpace(UserName);
        }

        /// <summary>
        /// Replaces the user after construction despite the private setter.
        /// </summary>
        public void ForUser(string userName)
        {
            UserName = userName;
        }
    }
}
