/*
 * Checks client-side domain pieces one at a time, with no server involved. It covers a
 * password-change command's checks at construction and how command results raise their failures.
 * It also covers the login and logout handlers producing a new app state, and two matter
 * projections fed the same list of events. Each test builds its objects directly and asserts only
 * on the state they expose afterwards.
 */
using System;
using System.Linq;
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.BelvoVio.Client.App.Events;
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Read;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Client.Matter.Events;
using MelnoMex.BelvoVio.Domain.Client.User.Commands;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using Xunit;
using ClientState = MelnoMex.BelvoVio.Client.App.App;

namespace BelvoVio.Tests.Domain
{
    // Part 002's command contracts, client state and projections.
    public class ClientDomainTests
    {
        [Fact]
        public void Password_change_is_checked_and_a_failed_result_throws_its_message()
        {
            var cmd = new ChangePassword("firm", "ann", "old", "new-pass1");
            Assert.Equal("firm", cmd.Tenant);
            Assert.True(cmd.HasUserSpecified());
            // The new password has five characters, fewer than the seven the message names, so the
            // constructor throws and no command is created.
            var tooShort = Assert.Throws<DomainCommandException>(() => new ChangePassword("firm", "ann", "old", "short"));
            Assert.Equal("ChangePassword: Password must be between 7 and 50 charactors", tooShort.Message);

            // ThrowExceptions on a success returns quietly. On a failure it throws
            // DomainCommandException, whose DomainMessage carries the inner exception's message.
            new CommandSuccess<bool>(true).ThrowExceptions();
            var failed = new CommandFailure<bool>(false, new Exception("Password too short"));
            var ex = Assert.Throws<DomainCommandException>(() => failed.ThrowExceptions());
            Assert.Equal("Password too short", ex.DomainMessage);
        }

        [Fact]
        public void Login_then_logout_through_RvApp_changes_App_state()
        {
            var rv = new RvApp();
            var app = new ClientState();
            app.Settings.Password = "secret";

            var loggedIn = (UserLoggedIn)rv.UserLoggedIn("ann", "tok-1", "Ann Lee");
            loggedIn.RememberMe = true;
            // A placeholder matter entry is planted before login, so the emptiness check below
            // proves that OnLoggedIn clears the matter index rather than just starting out empty.
            app.Matters.ByFileNumber["M1"] = null;
            // OnLoggedIn returns the state to use from here on, so the result is reassigned, and
            // every assert below reads only the returned object.
            app = rv.OnLoggedIn(app, loggedIn);

            Assert.Equal("Ann Lee", app.CurrentUser.FriendlyName);
            Assert.Equal("tok-1", app.Settings.Token);
            Assert.True(app.Settings.SaveCredentials);
            Assert.Empty(app.CurrentUser.Roles);
            Assert.Empty(app.Matters.ByFileNumber);

            var loggedOut = (UserLoggedOut)rv.Logout();
            // The tenant is set on the logout event before Apply; the asserts show that logout
            // keeps it in settings while clearing the user name, password and token.
            loggedOut.AssignTenant("firm");
            app = rv.Apply(app, loggedOut);

            Assert.Null(app.CurrentUser.UserName);
            Assert.Null(app.Settings.UserName);
            Assert.Null(app.Settings.Password);
            Assert.Equal("firm", app.Settings.Tenant);
            Assert.Null(app.Settings.Token);
        }

        [Fact]
        public void Matter_built_from_events_shows_a_document_that_a_role_rule_hides()
        {
            var matter = new RvMatter("firm");
            var docs = new RvDocuments("M1");
            var events = new ITenantDomainEvent[]
            {
                new MatterCreatedEvent("M1"),
                new MatterDocumentAdded("M1", "ann", "Contract", "contract.pdf", "pdf", null, DateTime.Now, true, null),
            };
            // Every event goes to both projections in order: the matter counts documents, and the
            // document list records each file name.
            foreach (var e in events) { matter.ApplyChange(e); docs.ApplyChange(e); }

            Assert.Equal("M1", matter.FileNumber);
            Assert.Equal(1, matter.DocumentCount);
            // With no security rule yet, a role that no rule names still sees the document.
            Assert.Equal(new[] { "contract.pdf" }, docs.GetDocumentAccessForRole("Clerk"));

            // Once a rule ties the file to one role, roles it does not name lose sight of the
            // document.
            docs.ApplyChange(new DocumentSecurityRuleAdded("M1", "contract.pdf", "Contract", "Partner"));
            Assert.Empty(docs.GetDocumentAccessForRole("Clerk"));
            Assert.Equal(new[] { "contract.pdf" }, docs.GetDocumentAccessForRole("Partner"));
        }
    }
}
