/*
 * Acts as the client-side session aggregate: it logs a user in through the authentication service,
 * builds the per-session feature objects (user, matters, parties, firm, messages, documents,
 * timeslips) and records domain events for sending to the server. Login waits for the tenant's
 * service configuration, then authenticates, and on success OnUserLoggedIn rebuilds every feature
 * against the real command service and raises IsLoggedIn. Each feature reports its events back
 * into this aggregate, and those report subscriptions are kept in a session list that the next
 * Login or Logout disposes. The lookup methods block on command results and push what they get
 * into the features. Event replay goes through LoadFromHistory and ApplyChange, which dispatch
 * each event to the Apply overload matching its runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Common.Client.Http;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Core;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.Interfaces.Client.Services;
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.BelvoVio.Client.App.Events;
using MelnoMex.BelvoVio.Client.App.Matter.Commands;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Read;
using MelnoMex.BelvoVio.Client.App.Matter.Queries;
using MelnoMex.BelvoVio.Client.App.Name.Commands;
using MelnoMex.BelvoVio.Client.App.Name.Model;
using MelnoMex.BelvoVio.Client.App.User.Commands;
using MelnoMex.BelvoVio.Client.App.User.Model;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Client.App.Documents;
using MelnoMex.BelvoVio.Domain.Client.App.Firm.Model;
using MelnoMex.BelvoVio.Domain.Client.App.Messages;
using MelnoMex.BelvoVio.Domain.Client.App.Party.Model;
using MelnoMex.BelvoVio.Domain.Client.Configuration;
using MelnoMex.BelvoVio.Domain.Client.Events;
using MelnoMex.BelvoVio.Domain.Client.Services;
using MelnoMex.BelvoVio.Domain.Client.Timesheet;
using MelnoMex.BelvoVio.Domain.Client.User.Commands;
using MelnoMex.BelvoVio.Domain.Client.User.Queries;
using MelnoMex.BelvoVio.Domain.Commanding;
using MelnoMex.BelvoVio.Domain.Data;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Data.Querys;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Domain.Logging;

namespace MelnoMex.BelvoVio.Domain.Client
{
    public class RvApp : RvFeature, IRvAggregate
    {
        /// <summary>
        /// Holds the ReportsWith subscriptions of the current session's features; Login and Logout
        /// dispose and clear it, and disposing the app disposes it too.
        /// </summary>
        private readonly List<IDisposable> _connectionResources = new List<IDisposable>();
        /// <summary>
        /// Starts at false, so a subscriber to IsLoggedIn always gets the current state at once,
        /// before any login has happened.
        /// </summary>
        private readonly BehaviorSubject<bool> _isLoggedIn = new BehaviorSubject<bool>(false);
        private readonly IConfigurationProvider _tenantConfigurationProvider;
        private readonly IConfigurationProvider _roleConfigurationProvider;
        private readonly IAuthenticationService<UserAccessToken, IUserCredentials> _authService;
        private readonly IRvServiceHostConfiguration _serviceCfg;
        private readonly ICommandService _cmdService;
        private global::MelnoMex.BelvoVio.Client.App.App _app;
        private readonly ITenantCredentials _tenantCredentials;

        /// <summary>
        /// Wires no-op services and creates an empty App, but builds no features, so UserDetails,
        /// Matters and the other feature properties stay null until a login succeeds.
        /// </summary>
        public RvApp()
            : this(NoOpAuthService.Instance, NoOpAuthenticationConfiguration.Instance, NoOpCommandService.Instance,
                new BasicTenant("", null), NoOpCommandService.Instance.ConfigurationProvider, new NoOpEncryptionService())
        {
            _app = new global::MelnoMex.BelvoVio.Client.App.App();
        }

        public RvApp(IAuthenticationService<UserAccessToken, IUserCredentials> authService,
                     IRvServiceHostConfiguration serviceCfg, ICommandService cmdService, ITenantCredentials tenantCredentials,
                     IConfigurationProvider localProvider, IEncryptStuff encryption)
        {
            // Both providers get the same local provider here; the tenant-aware constructor
            // overwrites them with separate providers afterwards.
            _tenantConfigurationProvider = localProvider;
            _roleConfigurationProvider = localProvider;
            _authService = authService;
            _serviceCfg = serviceCfg;
            _cmdService = cmdService;
            _tenantCredentials = tenantCredentials;
            // Every change the aggregate emits is recorded as uncommitted, subject to the checks
            // in LogChangeDirectly.
            Output.Subscribe(change => { LogChangeDirectly(change); }).DisposedBy(this);
            OnDispose(new DisposableAction(() => _connectionResources.DisposeAll()));
            Settings = new RvClientSettings(localProvider, encryption);
            
            // allows us to reset the application as soon as we can for security reasons in the event that
            // the access token has elapsed.
            authService.IsAuthenticated.Skip(1).Where(a => !a).Subscribe(_ => _isLoggedIn.OnNext(false)).DisposedBy(this);
        }


        public string EId { get; set; }

        public string Tenant { get; set; }

        public int Version { get; set; }

        public IObservable<bool> IsLoggedIn
        {
            get { return _isLoggedIn; }
        }

        public RvCurrentUserDetails UserDetails { get; set; }

        public RvMatterDetails Matters { get; set; }

        public RvPartyDetails Parties { get; set; }

        public RvFirmDetails Firm { get; set; }

        public RvMessageDetails Messages { get; set; }

        public RvDocumentDetails Documents { get; set; }

        public RvTimeRecording Timeslips { get; set; }

        public RvClientSettings Settings { get; set; }

        /// <summary>
        /// Builds every feature up front with the no-op command service, so the properties can be
        /// used before a login. These features are not added to the session list, so a later Login
        /// does not dispose them; OnUserLoggedIn simply replaces them.
        /// </summary>
        public RvApp(string tenant, IConfigurationProvider tenantConfigurationProvider,
                     IConfigurationProvider roleConfigurationProvider)
            : this(NoOpAuthService.Instance, NoOpAuthenticationConfiguration.Instance, NoOpCommandService.Instance,
                   new BasicTenant("", null), tenantConfigurationProvider, new NoOpEncryptionService())
        {
            Tenant = tenant;
            _tenantConfigurationProvider = tenantConfigurationProvider;
            _roleConfigurationProvider = roleConfigurationProvider;
            _app = new global::MelnoMex.BelvoVio.Client.App.App();
            UserDetails = new RvCurrentUserDetails(NoOpCommandService.Instance, roleConfigurationProvider);
            UserDetails.ReportsWith(this);
            Matters = new RvMatterDetails(_app.Matters, NoOpCommandService.Instance);
            Matters.ReportsWith(this);
            Firm = new RvFirmDetails(_app.Firm, NoOpCommandService.Instance, _tenantConfigurationProvider);
            Firm.ReportsWith(this);
            Parties = new RvPartyDetails(_app.Parties, NoOpCommandService.Instance);
            Parties.ReportsWith(this);
            Documents = new RvDocumentDetails(_app.Documents);
            Documents.ReportsWith(this);
            Messages = new RvMessageDetails(_app.Messages);
            Messages.ReportsWith(this);
            Timeslips = new RvTimeRecording(NoOpCommandService.Instance, _tenantConfigurationProvider);
            Timeslips.ReportsWith(this);
        }

        public IObservable<UserAccessToken> Login(string tenant, string userName, string password,
                                                  bool saveCredentialsOnSuccess = true)
        {
            // Ends the previous session's feature subscriptions before a new login, so the old
            // features stop reporting into this aggregate.
            _connectionResources.DisposeAll();
            _connectionResources.Clear();
            var credentials = new UserCredentials {Tenant = tenant, Username = userName, Password = password};
            // The shared tenant credentials are switched to the new tenant before authentication
            // starts, even if the login later fails.
            _tenantCredentials.Tenant = credentials.Tenant;
            // Authentication waits for the first configuration value published for the tenant, so
            // the login call goes to that tenant's service host. The session details come from
            // _authService.Credentials rather than from the arguments. The token is emitted only
            // after the features are rebuilt and IsLoggedIn is true.
            return
                this.DoWork(RrObservable.Create<UserAccessToken>(o =>
                    _serviceCfg.MonitorConfiguration(credentials.Tenant)
                        .FirstAsync()
                        .SelectMany(_ => _authService.Login(credentials))
                        .Subscribe(token =>
                                   {
                                       OnUserLoggedIn(_authService.Credentials.Tenant, _authService.Credentials.Username,
                                                      token.Token, token.Name, token.Role);
                                       // Credentials are stored only after a successful login.
                                       // With saveCredentialsOnSuccess false, the settings keep
                                       // whatever they held before.
                                       if (saveCredentialsOnSuccess)
                                       {
                                           Settings.Tenant = tenant;
                                           Settings.UserName = userName;
                                           Settings.Password = password;
                                           Settings.SaveCredentials = true;
                                       }
                                       o.OnNext(token);
                                       o.OnCompleted();
                                   },
                                   error =>
                                   {
                                       // A failure is recorded as a UserLoginFailed event and then
                                       // passed on unchanged to the caller's observer.
                                       OnUserLoginFailed(userName, error.Message);
                                       o.OnError(error);
                                   })));
        }

        private void OnUserLoginFailed(string userName, string message)
        {
            LogChange(new UserLoginFailed(userName, message));
        }

        public IObservable<DomainCommandResult<bool>> Run(ResetPassword msg)
        {
            return _cmdService.Run(msg);
        }

        public IObservable<DomainCommandResult<bool>> Run(RecordAppEvents msg)
        {
            return _cmdService.Run(msg);
        }

        /// <summary>
        /// Runs three lookups one after another, blocking on each. The matter and its messages and
        /// documents are all stored under the file number.
        /// </summary>
        public void GetMatter(string filenumber)
        {
            var matter = _cmdService.Run(new LookupMatterDetails(filenumber)).WaitR();
            Matters.AddMatter(matter);

            RvMessage[] messages = _cmdService.Run(new LookupMatterMessages(filenumber)).WaitR();
            var rvmessages = new RvMessages(filenumber) { Messages = messages };
            Messages.AddMessages(rvmessages);

            RvDocument[] documents = _cmdService.Run(new LookupMatterDocuments(filenumber)).WaitR();
            var rvdocuments = new RvDocuments(filenumber) 
            { 
                Documents = documents.ToDictionary(s => s.Name, s => s) 
            };
            Documents.AddDocuments(rvdocuments);
        }

        public void FavouriteMatter(string fileNumber, bool shouldFavourite)
        {
            // Blocks until the command finishes; no local state is changed here.
            var cmd =
                _cmdService.Run(new FavouriteMatterCmd(null, fileNumber, null, shouldFavourite))
                           .WaitR();
        }

        public string GetDocumentLink(string documentName)
        {
            var cmd =
                _cmdService.Run(new GetTemporaryLinkToDocumentCmd(documentName))
                           .WaitR();
            // Blocks on the command and returns its Result as the link.
            return cmd.Result;
        }

        public void FavouriteParty(string nameKey, bool shouldFavourite)
        {
            _cmdService.Run(new FavouritePartyCmd(nameKey: nameKey, shouldFavourite: shouldFavourite)).WaitR();
        }

        /// <summary>
        /// Unlike GetMatter, messages and documents are stored under the key returned by
        /// NamekeyForMessage, not the raw name key. SubmitClientNote uses the same key, so notes
        /// and looked-up messages land together.
        /// </summary>
        public void GetParty(string nameKey)
        {
            var party = _cmdService.Run(new LookupNameDetails(nameKey)).WaitR();
            Parties.AddName(nameKey, party);

            RvMessage[] messages = _cmdService.Run(new LookupNameMessages(nameKey)).WaitR();
            var rvmessages = new RvMessages(Messages.NamekeyForMessage(nameKey)) { Messages = messages };
            Messages.AddMessages(rvmessages);

            RvDocument[] documents = _cmdService.Run(new LookupNameDocuments(nameKey)).WaitR();
            var rvdocuments = new RvDocuments(Messages.NamekeyForMessage(nameKey))
            {
                Documents = documents.ToDictionary(s => s.Name, s => s)
            };
            Documents.AddDocuments(rvdocuments);
        }

        public void GetStaff(string nameKey)
        {
            // Staff are stored in the firm feature, not among the parties.
            var staff = _cmdService.Run(new LookupStaffDetails(nameKey)).WaitR();
            Firm.AddName(nameKey, staff);
        }

        public IObservable<DomainCommandResult<long>> SubmitClientNote(string nameKey, RvMessage message)
        {
            // The note is added locally before the command is returned, so it shows at once and
            // stays whatever the command's outcome.
            Messages.AddMessage(Messages.NamekeyForMessage(nameKey), message);
            return _cmdService.Run(new AttachPartyMessageCmd(nameKey: nameKey, subject: message.Subject, message: message.Message,
                                                            isInternal: message.IsInternal));
        }

        public IObservable<DomainCommandResult<long>> SubmitMatterNote(string filenumber, RvMessage message)
        {
            // Same pattern as SubmitClientNote, but the local entry is keyed directly by file
            // number, matching GetMatter.
            Messages.AddMessage(filenumber, message);
            return _cmdService.Run(new AttachMatterMessageCmd(filenumber: filenumber, subject: message.Subject,
                                                              message: message.Message, isInternal: message.IsInternal));
        }

        public void Logout()
        {
            // Disposes the session's report subscriptions, then nulls the session features;
            // MarkChangesAsCommitted checks for these nulls. Messages and Documents keep their
            // last instances until the next login replaces them.
            _connectionResources.DisposeAll();
            _connectionResources.Clear();
            UserDetails = null;
            Matters = null;
            Parties = null;
            Timeslips = null;
            Firm = null;
            // Only the password is cleared, so saved tenant and user name stay available for the
            // next login.
            Settings.Password = string.Empty;
            // Subscribers see the logged-out state before the UserLoggedOut event is logged.
            _isLoggedIn.OnNext(false);
            LogChange(new UserLoggedOut());
        }

        private void OnUserLoggedIn(string tenant, string userName, string token, string friendlyName, string role)
        {
            Tenant = tenant;

            // A fresh App gives the new session empty matter, party, firm, message and document
            // stores, so nothing from a previous user carries over.
            _app = new global::MelnoMex.BelvoVio.Client.App.App();
            UserDetails = new RvCurrentUserDetails(_cmdService, _roleConfigurationProvider);
            // Each feature's report subscription goes into the session list, so the next Login or
            // Logout cuts it off.
            UserDetails.ReportsWith(this).DisposedBy(_connectionResources);
            // Blocks until the account-info lookup completes before the user details are filled
            // in; its result is not read here.
            _cmdService.Run(new LookupUserAccountInfo()).WaitR();
            UserDetails.AssignUserDetails(userName, friendlyName, new[] { role });

            Matters = new RvMatterDetails(_app.Matters, _cmdService);
            Matters.ReportsWith(this).DisposedBy(_connectionResources);
            Parties = new RvPartyDetails(_app.Parties, _cmdService);
            Parties.ReportsWith(this).DisposedBy(_connectionResources);
            Timeslips = new RvTimeRecording(_cmdService, _tenantConfigurationProvider);
            Timeslips.ReportsWith(this).DisposedBy(_connectionResources);
            Firm = new RvFirmDetails(_app.Firm, _cmdService, _tenantConfigurationProvider);
            Firm.ReportsWith(this).DisposedBy(_connectionResources);
            Messages = new RvMessageDetails(_app.Messages);
            Messages.ReportsWith(this).DisposedBy(_connectionResources);
            Documents = new RvDocumentDetails(_app.Documents);
            Documents.ReportsWith(this).DisposedBy(_connectionResources);

            LogChange(new UserLoggedIn(userName, token, friendlyName));

            // Raised last, so anything reacting to the login finds every feature already built.
            _isLoggedIn.OnNext(true);
        }

        /// <summary>
        /// Assign the current tenant to all events that are going to be sent back to the server
        /// for recording.
        /// </summary>
        public IEnumerable<ITenantDomainEvent> GetUncommittedChanges()
        {
            // ToArray forces the projection, so every change is stamped with the current Tenant
            // right now and not each time the result is enumerated.
            return Changes.Select(c =>
                                  {
                                      c.AssignTenant(Tenant);
                                      return c;
                                  }).ToArray();
        }

        private bool LogChangeDirectly(ITenantDomainEvent change)
        {
            // Returns false without recording while history is being replayed, so replayed events
            // are not sent back as new changes.
            if (!_trackChanges) return false;
            // The app's own changes come back here through Output after LogChange queued them.
            if (Changes.Contains(change)) return false;
            // Returns true only when the change was newly added.
            Changes.Add(change);
            return true;
        }

        public void LoadFromHistory(IEnumerable<ITenantDomainEvent> history)
        {
            try
            {
                // The finally block turns tracking back on even when replay throws. Events applied
                // before a failing one stay applied.
                _trackChanges = false;
                history.ForEach(change =>
                                     {
                                         // Any event whose tenant differs from this aggregate's
                                         // Tenant aborts the replay with an exception.
                                         if (Tenant != change.Tenant)
                                             throw new Exception(
                                                 "Cannot apply events from another tenant to this entity");
                                         ApplyChange(change);
                                     });
            }
            finally
            {
                _trackChanges = true;
            }
        }

        /// <summary>
        /// Forwards the committed changes to each of the five session features that is not null,
        /// for example after Logout only the base list is marked.
        /// </summary>
        public override void MarkChangesAsCommitted(IEnumerable<ITenantDomainEvent> changes)
        {
            base.MarkChangesAsCommitted(changes);
            if (Matters != null) Matters.MarkChangesAsCommitted(changes);
            if (Firm != null) Firm.MarkChangesAsCommitted(changes);
            if (Parties != null) Parties.MarkChangesAsCommitted(changes);
            if (Timeslips != null) Timeslips.MarkChangesAsCommitted(changes);
            if (UserDetails != null) UserDetails.MarkChangesAsCommitted(changes);
        }

        public void ApplyChange(ITenantDomainEvent @event)
        {
            try
            {
                ((dynamic)this).Apply((dynamic)@event);
                // The event is logged only after its handler returns, so a failing event is never
                // logged.
                LogChange(@event);
            }
            catch (Exception exception)
            {
                throw new Exception(
                    string.Format("Cannot apply event history because handler void Apply({0}) threw an expcetion or was found on {1}",
                                    @event.GetType().Name, this), exception);
            }
        }

        public void Apply(UserLoggedIn @event)
        {
            // Replaying a login rebuilds the session exactly as a live login does, using the first
            // role only, or null if the event carries none.
            OnUserLoggedIn(@event.Tenant, @event.UserName, @event.Token, @event.FriendlyName, @event.Roles.FirstOrDefault());
        }

        public void Apply(TimeslipCreated @event)
        {
            // Relies on Timeslips being set; after Logout it is null, and the resulting exception
            // is wrapped by ApplyChange.
            Timeslips.Apply(@event);
        }
    }
}
