/*
 * A password-change command that validates itself on construction, so an instance built with
 * arguments always holds a non-empty old password and a new one that meets CompliesWithRules. The
 * parameterless constructor skips this check.
 */
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Domain.Client.User.Commands
{
    public class ChangePassword : UserCmd<bool>
    {
        public string OldPassword { get; private set; }
        public string NewPassword { get; private set; }

        public ChangePassword() : base(null, null) { }

        public ChangePassword(string oldPassword, string newPassword)
            : this(null, null, oldPassword, newPassword)
        {
        }

        public ChangePassword(string tenant, string userName, string oldPassword, string newPassword)
            : base(tenant, userName)
        {
            OldPassword = oldPassword;
            NewPassword = newPassword;

            
            DoesComply();
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, each raising DomainCommandException
        /// with this command attached.
        /// </summary>
        public void DoesComply()
        {
            if (string.IsNullOrEmpty(OldPassword))
                throw new DomainCommandException(this, "Old password is required");
            if (string.IsNullOrEmpty(NewPassword))
                throw new DomainCommandException(this, "New password is required");

            if (!CompliesWithRules(NewPassword))
            {
                throw new DomainCommandException(this, "Password must be between 7 and 50 charactors");
            }
        }

        public static bool CompliesWithRules(string password)
        {
            // The length must be 7 to 50 inclusive: six characters fail, fifty pass.
            return !password.IsNullOrWhitespace() && password.Length >= 7 && password.Length <= 50;
        }

    }


}
