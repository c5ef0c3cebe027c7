/*
 * Defines the message types used in the authentication flow: plain IEvent signals, IUserAction
 * records of what the user did, and IServiceCommand commands carrying credentials or a one-time
 * code. Most of these types carry no data and act by their type alone. The two command types get a
 * fresh Guid Id on construction and expose data that only their constructors set.
 */
using System;
using MelnoMex.Interfaces.Client.Commands;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Authentication
{
    public class UserLoggingOut : IUserAction, IEvent
    {
    }
    
    /// <summary>
    /// Its setters are private, so data enters only through the constructors. The parameterless
    /// constructor leaves Tenant, UserName and Email null.
    /// </summary>
    public class ResetUserPassword : IUserAction, IEvent
    {
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string Tenant { get; private set; }
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string UserName { get; private set; }
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string Email { get; private set; }

        public ResetUserPassword()
        {
        }

        public ResetUserPassword(string tenant, string userName, string email)
        {
            Tenant = tenant;
            UserName = userName;
            Email = email;
        }

        public ResetUserPassword(string tenant, string userName)
            : this(tenant, userName, userName)
        {
        }
    }
    
    public class UserAttemptingLogin : IUserAction, IServiceCommand
    {
        public Guid Id { get; private set; }
        public string Tenant { get; private set; }
        public string Username { get; private set; }
        public string Password { get; private set; }
        public bool ShouldSave { get; private set; }

        /// <summary>
        /// Only this constructor assigns Id; the parameterised constructor chains to it.
        /// </summary>
        public UserAttemptingLogin()
        {
            Id = Guid.NewGuid();
        }

        public UserAttemptingLogin(string tenant, string username, string password, bool shouldSave)
            : this()
        {
            Tenant = tenant;
            Username = username;
            Password = password;
            ShouldSave = shouldSave;
        }
    }
    
    public class UserAttemptingMultifactorAuthentication : IUserAction, IServiceCommand
    {
        public Guid Id { get; private set; }
        public string Otp { get; private set; }
        public bool ShouldSave { get; private set; }
        public UserAttemptingMultifactorAuthentication()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Id is not set here; the parameterless constructor, which this one chains to, is the one
        /// that generates it.
        /// </summary>
        public UserAttemptingMultifactorAuthentication(string otp, bool shouldSave)
            : this()
        {
            ShouldSave = shouldSave;
            Otp = otp;
        }
    }

    public class UserNeedsToChangePassword : IEvent
    {
    }

    public class AppLaunched : IUserAction
    {
    }

    /// <summary>
    /// Published when the login reply names an authentication method, meaning a one-time code must
    /// follow.
    /// </summary>
    public class RequireMultifactor : IEvent { }

    /// <summary>
    /// Published after a login succeeds and at launch for a user who is already logged in. At
    /// launch, both properties may carry a pending notification and its handler; otherwise they
    /// stay null.
    /// </summary>
    public class UserHasLoggedIn : IEvent
    {
        public MatterNotification NotificationToPush { get; set; }
        public Action<MatterNotification> NotificationAction { get; set; }
    }
}
