/*
 * A password-reset request that needs no signed-in user, only a tenant. It carries the user name
 * and email as given, with no checks here.
 */
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Commanding;
using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Domain.Client.User.Commands
{
    public class ResetPassword : AnonymousCmd<bool>
    {
        public string UserName { get; private set; }
        public string Email { get; private set; }

        public ResetPassword() : base(null) { }

        public ResetPassword(string tenant, string userName, string email)
            : base(tenant)
        {
            UserName = userName;
            Email = email;
        }
    }


}
