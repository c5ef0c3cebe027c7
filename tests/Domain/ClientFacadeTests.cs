using System;
using System.Linq;
using System.Reactive.Linq;
using Autofac;
using System.Reactive.Subjects;
using BelvoVio.GraphQL.App;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Reactive;
using MelnoMex.Interfaces.Client.Commands;
using SettingMeta = MelnoMex.BelvoVio.Client.App.SettingMeta;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Commanding;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Data.Querys;
using MelnoMex.BelvoVio.Domain.Client.User.Queries;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Common.Client.Http;
using MelnoMex.BelvoVio.Client.App.Events;
using MelnoMex.BelvoVio.Domain.Client;
using MelnoMex.BelvoVio.Domain.Client.Events;
using MelnoMex.BelvoVio.Domain.Client.Services;
using MelnoMex.BelvoVio.Domain.Client.Timesheet;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
using MelnoMex.BelvoVio.Domain.Data;
using Xunit;

namespace BelvoVio.Tests.Domain
{
    // Part 003's façade, settings and device info, run without a server (the façade's own no-op
    // command service stands where the firm's services would answer).
    public class ClientFacadeTests
    {
        /// <summary>
        /// Builds a façade for the tenant with two separate, fresh in-memory stores, so every test
        /// that calls it starts from default settings.
        /// </summary>
        private static RvApp OfflineApp()
        {
            return new RvApp("firm", new InMemoryConfigurationProvider(), new InMemoryConfigurationProvider());
        }

        [Fact]
        public void A_timeslip_recorded_through_RvApp_is_kept_and_queued_for_the_tenant()
        {
            var app = OfflineApp();
            var cmd = new CreateTimeslip(new DateTimeOffset(2026, 3, 2, 9, 0, 0, TimeSpan.Zero), TimeSpan.FromMinutes(30), 5, 7, note: "Drafting");

            // Run returns an observable, and Wait blocks until it completes, so the asserts below
            // see the recorded slip.
            app.Timeslips.Run(cmd).Wait();

            var slip = app.Timeslips.Summaries.Single();
            Assert.Equal(TimeSpan.FromMinutes(30), slip.TimeWorked);
            // Recent is an observable stream; FirstAsync().Wait() takes its current value, an
            // array of narrative entries.
            Assert.Equal("Drafting", app.Timeslips.Narratives.Recent.FirstAsync().Wait().Single().Narrative);
            var queued = app.GetUncommittedChanges().ToArray();
            Assert.Contains(queued, e => e is TimeslipCreated);
            // Every queued event, not just the timeslip event, must carry the tenant given to the
            // constructor.
            Assert.All(queued, e => Assert.Equal("firm", e.Tenant));
        }

        [Fact]
        public void Login_then_logout_through_RvApp_with_its_no_op_services()
        {
            var app = new RvApp();

            // With the parameterless façade, Login still returns a token, so this test checks app
            // state rather than network behaviour.
            var token = app.Login("firm", "ann", "secret").Wait();

            Assert.Equal("ann", token.Username);
            Assert.True(app.IsLoggedIn.FirstAsync().Wait());
            Assert.Equal("firm", app.Tenant);
            Assert.Equal("ann", app.UserDetails.UserName);
            Assert.Equal("secret", app.Settings.Password);

            app.Logout();

            Assert.False(app.IsLoggedIn.FirstAsync().Wait());
            Assert.Null(app.UserDetails);
            // After logout the password becomes empty text rather than null, while the user name
            // is kept.
            Assert.Equal("", app.Settings.Password);
            Assert.Equal("ann", app.Settings.UserName);
            // Both events stay as uncommitted changes in the order they were raised, login before
            // logout.
            Assert.Equal(new[] { typeof(UserLoggedIn), typeof(UserLoggedOut) }, app.GetUncommittedChanges().Select(e => e.GetType()));
        }

        [Fact]
        public void Settings_read_their_defaults_until_a_value_is_stored()
        {
            var store = new InMemoryConfigurationProvider();
            // With NoOpEncryptionService, values reach the store as plain text, which is why the
            // stored page size can be compared with "20" below.
            var client = new RvClientSettings(store, new NoOpEncryptionService());
            var time = OfflineApp().Timeslips.Settings;

            // Nothing has been stored yet, so each getter falls back to its default.
            Assert.True(client.SaveCredentials);
            Assert.Equal(50, client.DefaultPageSize);
            Assert.Equal(10, time.UnitsPerHour);
            Assert.Equal(RvTimeRecordingSettings.SubmissionType.Automatic, time.BackOfficeSubmission);

            RvClientSettings heard = null;
            // Stream pushes the settings object itself when a value changes; the test keeps the
            // last object pushed.
            client.Stream.Subscribe(s => heard = s);
            client.DefaultPageSize = 20;
            time.UnitsPerHour = 6;

            // The integer is stored as text under the property's name.
            Assert.Equal("20", store.Get("DefaultPageSize"));
            Assert.Same(client, heard);
            Assert.Equal(6, time.UnitsPerHour);
        }

        [Fact]
        public void Settings_describe_themselves_by_their_stored_names_and_which_may_be_overridden()
        {
            var app = OfflineApp();
            // AsMeta lists each setting's stored name, its value and whether it may be overridden;
            // a stored name can contain spaces, unlike a property name.
            var time = app.Timeslips.Settings.AsMeta();
            var firm = app.Firm.Settings.AsMeta();

            Assert.False(time.Single(m => m.Name == "ChargeLevelRequired").CanOverride);
            Assert.Equal("Hidden", time.Single(m => m.Name == "ChargeLevelRequired").Value);
            Assert.True(time.Single(m => m.Name == "UnitsPerHour").CanOverride);
            Assert.Equal("$", firm.Single(m => m.Name == "Currency Symbol").Value);
            // A setting with nothing stored and no default reads as null here, not as empty text.
            Assert.Null(firm.Single(m => m.Name == "Menu Buttons").Value);
        }

        [Fact]
        public void Client_configuration_defaults_follow_the_security_mode_and_yield_to_stored_values()
        {
            var store = new InMemoryConfigurationProvider();
            // The security mode decides the default service URLs; under ActiveSecurityMode the
            // authentication URL defaults to https.
            var cfg = new BelvoVioClientConfiguration(store, new ActiveSecurityMode());

            Assert.StartsWith("https://", cfg.BelvoVioAuthenticationServiceBaseUrl);
            Assert.Equal(10, cfg.OperationTimeoutInMinutes);

            // A stored value replaces the default on the next read.
            cfg.BelvoVioAuthenticationServiceBaseUrl = "http://127.0.0.1:5000";
            Assert.Equal("http://127.0.0.1:5000", cfg.BelvoVioAuthenticationServiceBaseUrl);
        }

        // What a phone's platform module supplies; off the phone the defaults stand in.
        private class Platform : Module
        {
            /// <summary>
            /// Registers the default device and system-info types under all their interfaces, so
            /// the container can resolve them in place of a phone module's own types.
            /// </summary>
            protected override void Load(ContainerBuilder cb)
            {
                cb.RegisterType<DefaultDevice>().AsImplementedInterfaces();
                cb.RegisterType<DefaultAppSystemInfo>().AsImplementedInterfaces();
            }
        }

        [Fact]
        public void The_client_composes_its_app_signed_out_from_its_modules()
        {
            var errors = 0;
            // The second callback counts errors, so a clean start must leave the count at zero.
            var manager = new BelvoVioClientApplicationManager(_ => { }, _ => errors++, null, new Platform());

            manager.Start();

            Assert.NotNull(manager.App);
            // The manager's credentials must be the very instance the container hands out, so a
            // session recorded on one is seen through the other.
            Assert.Same(manager.Credentials, manager.Container.Container.Resolve<MelnoMex.Interfaces.Client.Http.ITenantCredentials>());
            Assert.False(manager.App.IsLoggedIn.FirstAsync().Wait());
            Assert.Equal(0, errors);
        }

        // A command service that answers queries with Answer (commands are not expected).
        private class AnsweringService : ICommandService
        {
            /// <summary>
            /// Each test sets this to produce the reply; the query object is passed in, so the
            /// answer can depend on the query's type and paging.
            /// </summary>
            public Func<object, object> Answer;
            /// <summary>
            /// Returns the answer at once as a one-value observable, cast to the query's result
            /// type; an answer of the wrong type fails with an invalid cast.
            /// </summary>
            public IObservable<T> Run<T>(TenantQry<T> query) { return Observable.Return((T)Answer(query)); }
            public IObservable<DomainCommandResult<T>> Run<T>(TenantCmd<T> cmd) { throw new NotSupportedException(); }
            public IObservable<DomainCommandResult<T>> Run<T>(AnonymousCmd<T> cmd) { throw new NotSupportedException(); }
            public IObservable<CommandResult> Run(IServiceCommand cmd) { throw new NotSupportedException(); }
            public IObservable<T> Run<T>(AnonymousQry<T> cmd) { throw new NotSupportedException(); }
        }

        // Three timeslips, paged by the lookup's token (and no firm settings).
        private static object ThreeTimeslips(object query)
        {
            // Any query other than a timeslip lookup gets an empty settings array, so those
            // lookups find nothing.
            var lookup = query as MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries.LookupTimeslips;
            if (lookup == null) return new SettingMeta[0];
            var paging = lookup.Paging;
            // Ids start at StartIndex+1, and the count is the smaller of the page size and the
            // records left out of three. With page size 2, StartIndex 0 gives ids 1 and 2, and
            // StartIndex 2 gives id 3.
            var page = Enumerable.Range(paging.StartIndex + 1, Math.Min(paging.PageSize, 3 - paging.StartIndex))
                .Select(id => { var s = new RvTimeslip(DateTimeOffset.Now, TimeSpan.FromHours(1), 5); s.AssignId(id); return s; }).ToArray();
            // The token echoes the request's paging and reports a total of three, so a caller can
            // tell when the pages run out.
            return new Continuation<RvTimeslip[]>(page, new ContinuationToken { StartIndex = paging.StartIndex, PageSize = paging.PageSize, TotalCount = 3 });
        }

        [Fact]
        public void A_summaries_view_pages_until_the_lookup_has_no_more()
        {
            var recording = new RvTimeRecording(new AnsweringService { Answer = ThreeTimeslips }, new InMemoryConfigurationProvider());
            var query = new Subject<TimeslipSummariesQuery>();
            var pages = new System.Collections.Generic.List<int>();
            // The view looks up summaries when the subject emits a query, starting from a token
            // that asks for two records per page.
            var view = recording.GetSummariesFor(query, new ContinuationToken { PageSize = 2 });
            view.Subscribe(p => pages.Add(p.Records.Length));

            // Nothing is fetched until a query is pushed; this push yields the first page of two
            // records.
            query.OnNext(new TimeslipSummariesQuery());
            Assert.True(view.CanContinue);
            // Continue fetches the next page, the one remaining record. After that, CanContinue is
            // false because all three records have been read.
            view.Continue();

            Assert.False(view.CanContinue);
            Assert.Equal(new[] { 2, 1 }, pages);
            // Summaries holds the records from both pages, three in all.
            Assert.Equal(3, recording.Summaries.Length);
        }

        [Fact]
        public void A_local_setting_overrides_the_firms_unless_the_firm_forbids_it()
        {
            var firm = new AnsweringService { Answer = _ => new[]
            {
                new SettingMeta { Name = "Client Financials", Value = "True", CanOverride = false },
                new SettingMeta { Name = "Import Data", Value = "True", CanOverride = true }
            } };
            // The firm's values come from the stub service and local values from an in-memory
            // store; the lambda builds the lookup query that is sent.
            var settings = new RvUserSettings(new CommandServiceConfigurationProvider(firm, new InMemoryConfigurationProvider(), () => new LookupUserSettings()));

            // Both local writes go to the store, but only the overridable setting changes what is
            // read back.
            settings.ShowClientFinancials = false;
            settings.CanImportData = false;

            // The firm marked this setting as not overridable, so its true still wins over the
            // local false.
            Assert.True(settings.ShowClientFinancials);
            Assert.False(settings.CanImportData);
            // The firm sent no value for this setting and nothing is stored locally, so it reads
            // false.
            Assert.False(settings.CanImportDocuments);
        }

        [Fact]
        public void Default_device_and_system_info_report_what_they_know()
        {
            var device = new DefaultDevice();
            var info = new DefaultAppSystemInfo(new UserCredentials { Username = "ann" });

            // The default device has no platform to ask, so both calls return the same fixed text.
            Assert.Equal("not implemented", device.GetOS());
            Assert.Equal("not implemented", device.GetVersion());
            Assert.Equal("1.0", info.Version);
            // Name is taken from the user name in the credentials given to the constructor.
            Assert.Equal("ann", info.Name);
        }

        [Fact]
        public void Timesheet_rules_submit_keeps_through_copies_and_an_unknown_update_is_refused()
        {
            var recording = OfflineApp().Timeslips;
            var slip = new RvTimeslip(DateTimeOffset.Now, TimeSpan.FromHours(1), 5, 7);
            // The slip gets id 41; the stranger below uses 99, an id that was never created.
            slip.AssignId(41);
            recording.CreateTimeslip(slip);

            recording.SubmitTimeslip(slip);
            // Downloading an empty list must not drop or reset the submitted slip, which the next
            // asserts check.
            recording.DownloadTimeslips(new RvTimeslip[0]);

            var kept = recording.Summaries.Single();
            Assert.True(kept.IsSubmitted);
            // Once a slip is submitted, it can no longer be edited.
            Assert.False(kept.CanEdit());

            var stranger = new RvTimeslip(DateTimeOffset.Now, TimeSpan.FromHours(2), 5);
            stranger.AssignId(99);
            // Updating a slip whose id was never created is refused rather than added.
            Assert.Throws<DomainValidationException>(() => recording.UpdateTimeslip(stranger));

            recording.RemoveTimeslip(slip);
            Assert.Empty(recording.Summaries);
        }

        [Fact]
        public void Recent_narratives_keep_one_copy_each_newest_first()
        {
            var recording = OfflineApp().Timeslips;
            // Three slips on three different days, with one narrative repeated; the repeat is
            // created last but falls between the other two by date.
            recording.CreateTimeslip(new RvTimeslip(new DateTimeOffset(2026, 1, 1, 0, 0, 0, TimeSpan.Zero), TimeSpan.FromHours(1), 5, note: "Call"));
            recording.CreateTimeslip(new RvTimeslip(new DateTimeOffset(2026, 1, 3, 0, 0, 0, TimeSpan.Zero), TimeSpan.FromHours(1), 5, note: "Letter"));
            recording.CreateTimeslip(new RvTimeslip(new DateTimeOffset(2026, 1, 2, 0, 0, 0, TimeSpan.Zero), TimeSpan.FromHours(1), 5, note: "Call"));

            // Recent orders narratives by slip date, newest first, and keeps each one only once,
            // so the latest-dated letter comes first and the call appears once.
            Assert.Equal(new[] { "Letter", "Call" }, recording.Narratives.Recent.FirstAsync().Wait().Select(n => n.Narrative));
        }
    }
}
