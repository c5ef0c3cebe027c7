/*
 * Builds login-related events and applies them to App state. Login, UserLoggedIn, UserLoginFailed
 * and Logout only construct event objects. Apply and OnLoggedIn change the App passed in and
 * return that same instance.
 */
using MelnoMex.Interfaces.Client.Commands;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Client.App.Events;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Client.Querys;

namespace MelnoMex.BelvoVio.Client.App
{
    public class RvApp
    {
        public IEvent Login(string userName, string password, bool remmeberMe)
        {
            return new UserLoggingIn(userName, password, remmeberMe);
        }

        public IEvent UserLoggedIn(string userName, string token, string friendlyName)
        {
            return new UserLoggedIn(userName, token, friendlyName);
        }

        public IEvent UserLoginFailed(string userName)
        {
            // The message is fixed, so a caller cannot tell an unknown user from a wrong password.
            return new UserLoginFailed(userName, "Incorrect username or password");
        }

        public IEvent Logout()
        {
            return new UserLoggedOut();
        }

        public App Apply(App current, UserLoginFailed @event)
        {
            // Only the password is cleared; the user name, token and other settings stay as they
            // were.
            current.Settings.Password = null;
            return current;
        }

        public App OnLoggedIn(App current, UserLoggedIn @event)
        {
            // Whether credentials are saved comes from the event's RememberMe value, not from
            // anything passed to the UserLoggedIn factory above.
            current.Settings.SaveCredentials = @event.RememberMe;
            current.Settings.UserName = @event.UserName;
            current.Settings.Token = @event.Token;

            // Replaces the whole user object, so fields from an earlier session are dropped, and
            // Roles becomes an empty array rather than null.
            current.CurrentUser = new UserInfo
            {
                UserName = @event.UserName,
                Token = @event.Token,
                FriendlyName = @event.FriendlyName,
                Roles = new string[] {}
            };

            
            // Fresh Matters and Timesheet objects drop any cached matters and reset time-recording
            // settings to their defaults for the new user.
            current.Matters = new Matters();
            current.Timesheet = new TimeRecording();
            
            return current;
        }

        public App Apply(App current, UserLoggedOut @event)
        {
            // The tenant comes from the event. Matters and Timesheet are left as they are.
            current.CurrentUser = new UserInfo();
            current.Settings.Tenant = @event.Tenant;
            current.Settings.Token = null;
            current.Settings.UserName = null;
            current.Settings.Password = null;
            // Reset together with the cleared credentials, so a later save does not keep logout's
            // empty values as remembered ones.
            current.Settings.SaveCredentials = false;
            return current;
        }
    }

}
