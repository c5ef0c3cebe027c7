/*
 * Exception for a locked-out account with a fixed message. One constructor also passes along the
 * command that hit the lockout.
 */
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.Interfaces.Client.Commands;

namespace MelnoMex.BelvoVio.Domain.Tenant
{
    public class UserLockedOutException : DomainCommandException
    {
        public UserLockedOutException() : base("This account is locked out. Please contact your system administrator.")
        {
            
        }
        public UserLockedOutException(IDomainCommand cmd) : base(cmd, "This account is locked out. Please contact your system administrator.")
        {

        }
    }
}
