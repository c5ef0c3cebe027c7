/*
 * Carries a password-change request as an event. The full constructor gives each request a new
 * Guid and stores the old, new and confirmation passwords plus a follow-up event. The
 * parameterless constructor leaves every value at its default, including an empty Guid.
 */
using System;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Settings
{
    public class ChangePasswordAttempt : IUniqueEvent, IEvent
    {
        public Guid Id { get; private set; }

        public string OldPassword { get; private set; }

        public string NewPassword { get; private set; }

        public string NewPasswordConfirm { get; private set; }

        public IEvent OnSuccess { get; private set; }

        public ChangePasswordAttempt() { }

        public ChangePasswordAttempt(string oldPassword, string newPassword, string newPasswordConfirm, IEvent onSuccess)
        {
            Id = Guid.NewGuid();
            OldPassword = oldPassword;
            NewPassword = newPassword;
            NewPasswordConfirm = newPasswordConfirm;
            OnSuccess = onSuccess;
        }
    }
}
