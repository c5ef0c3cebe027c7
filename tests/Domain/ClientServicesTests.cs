using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using Autofac;
using BelvoVio.Tests.App;
using MelnoMex.BelvoVio.Client.App.User.Model;
using MelnoMex.BelvoVio.Domain.Client;
using MelnoMex.BelvoVio.Domain.Client.Services;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries;
using MelnoMex.BelvoVio.Domain.Client.User.Queries;
using MelnoMex.BelvoVio.Domain.Commanding;
using MelnoMex.BelvoVio.Domain.Http;
using MelnoMex.BelvoVio.Domain.Tenant.Services;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Core.Interfaces.Serialisation;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Http;
using Xunit;

namespace BelvoVio.Tests.Domain
{
    // Part 003's client, composed as its caller composes it, against the firm's services as the
    // server stand-in answers them (each test signs in afresh).
    public class ClientServicesTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own
        /// server and directory.
        /// </summary>
        private readonly ServerStandIn _server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName);
        private readonly BelvoVioClientApplicationManager _manager;
        private readonly RvApp _app;

        public ClientServicesTests()
        {
            _manager = new BelvoVioClientApplicationManager(null, null, null, new ClientFacade.Program.ServicesAt(_server.Url));
            _manager.Start();
            _app = _manager.App;
        }

        public void Dispose()
        {
            // The manager is disposed first, while the server it talks to is still running.
            _manager.Dispose();
            _server.Dispose();
        }

        /// <summary>
        /// Resolves from the container the manager built, so the services it returns share the
        /// app's session.
        /// </summary>
        private T Resolve<T>() { return _manager.Container.Container.Resolve<T>(); }

        private void LogIn() { _app.Login("acme", "anne@acmelegal.example", "Staff#2024").Wait(); }

        [Fact]
        public void Login_then_a_matter_looked_up_from_the_services()
        {
            var token = _app.Login("acme", "anne@acmelegal.example", "Staff#2024").Wait();

            Assert.Equal("Anne Carter", token.Name);
            Assert.True(_app.IsLoggedIn.FirstAsync().Wait());

            // GetMatter fills the matter and document projections, which the next lines read by
            // file number.
            _app.GetMatter("02401");

            Assert.Equal("Harbour - Sale 44 Bay Rd", _app.Matters.GetByFileNumber("02401").Details.Title);
            Assert.Equal(2, _app.Documents.GetByFileNumber("02401").Documents.Count);
        }

        [Fact]
        public void A_timeslip_recorded_is_read_back_from_the_services()
        {
            LogIn();
            var today = DateTimeOffset.Now.Date;

            var created = _app.Timeslips.Run(new CreateTimeslip(today, TimeSpan.FromMinutes(30), 1, 1, note: "Drafting contract")).Wait();
            // Reads back the day's slips and picks the one whose id matches the create's result.
            var slip = _app.Timeslips.Lookup(new LookupTimeslips(today)).Wait().Records.Single(s => s.ID == created.Result);

            Assert.True(created.WasSuccessful);
            Assert.Equal("02401", slip.FileNumber);
            // The thirty minutes worked come back as five units.
            Assert.Equal(5, slip.Units);
            Assert.Equal("Drafting contract", slip.Note);
        }

        [Fact]
        public void A_call_without_a_session_is_refused_then_answered_after_login()
        {
            LogIn();
            // Logging out through the authentication service clears the shared session, so the
            // next call goes out without one and is refused with status 401.
            Resolve<IUserAuthenticationService>().Logout();
            var service = Resolve<ICommandService>();

            var refused = Assert.Throws<HttpRequestException>(() => service.Run(new LookupUserAccountInfo()).Wait());
            Assert.Contains("401", refused.Message);

            LogIn();
            Assert.Equal("Acme Legal", service.Run(new LookupUserAccountInfo()).Wait().FirmName);
        }

        [Fact]
        public void The_tenants_source_system_set_then_read_back()
        {
            LogIn();
            var tenants = new TenantConfigurationServicesClient(Resolve<IBelvoVioServiceConfiguration>(), Resolve<ITenantCredentials>(),
                Resolve<IHttpConnection>(), Resolve<ISerialisationService>());

            // A null tenant is accepted by both calls, and the value set this way reads back under
            // the signed-in tenant's name.
            Assert.Equal(SourceSystems.InProtech, tenants.GetSourceSystem(null).Wait());
            tenants.SetSourceSystem(null, SourceSystems.Aderant).Wait();

            Assert.Equal(SourceSystems.Aderant, tenants.GetSourceSystem("acme").Wait());
        }

        [Fact]
        public void A_wrong_password_is_refused_and_leaves_the_app_signed_out()
        {
            // The refused login reaches the caller as an HTTP request exception thrown from Wait.
            Assert.Throws<HttpRequestException>(() => _app.Login("acme", "anne@acmelegal.example", "Staff#2025").Wait());

            Assert.False(_app.IsLoggedIn.FirstAsync().Wait());
        }

        [Fact]
        public void A_timeslip_the_services_refuse_reaches_the_caller_as_a_failed_result()
        {
            LogIn();
            var today = DateTimeOffset.Now.Date;

            // Only the fourth argument differs from the accepted slip above. The service refuses
            // this one, and the refusal returns as an unsuccessful result with the service's
            // message, not as an exception.
            var result = _app.Timeslips.Run(new CreateTimeslip(today, TimeSpan.FromMinutes(30), 1, 5, note: "On a completed matter")).Wait();

            Assert.False(result.WasSuccessful);
            Assert.Equal("Matter is not open for time entry", result.Error.Message);
            // The refused slip must not have been stored either.
            Assert.DoesNotContain(_app.Timeslips.Lookup(new LookupTimeslips(today)).Wait().Records, s => s.Note == "On a completed matter");
        }
    }
}
