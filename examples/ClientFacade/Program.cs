// Starts part 003's client as its caller would, pointed at the firm's services (the server stand-in), and
// prints what they answer: login, the user's matters, one matter, a timeslip recorded and read back, the
// tenant's source system, logout.
//   dotnet run --project examples/ClientFacade -- SERVICES_URL TENANT USER PASSWORD
using System;
using System.Linq;
using System.Reactive.Linq;
using Autofac;
using MelnoMex.BelvoVio.Domain.Client.Services;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries;
using MelnoMex.BelvoVio.Domain.Tenant.Services;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Core.Interfaces.Serialisation;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Http;

namespace ClientFacade
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exit codes: 2 for bad usage, 1 for a refused login, 0 once every step has run.
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: ClientFacade SERVICES_URL TENANT USER PASSWORD");
                return 2;
            }
            // Errors reported through the manager are printed on standard error with the
            // exception's message; ServicesAt supplies the address and security mode.
            var manager = new BelvoVioClientApplicationManager(null, e => Console.Error.WriteLine("error: {0}", e.Message.Message), null, new ServicesAt(args[0]));
            var container = manager.Start().Container;
            var app = manager.App;

            try
            {
                // Wait blocks for the login observable's last value, and a refused login surfaces
                // here as the thrown exception.
                var token = app.Login(args[1], args[2], args[3]).Wait();
                Console.WriteLine("Logged in as {0} ({1})", token.Name, token.Role);
            }
            catch (Exception e)
            {
                Console.WriteLine("Login refused: {0}", e.Message);
                return 1;
            }

            var matters = app.Matters.Lookup(new LookupMatterSummaries(null, LookupMatterSummaries.FilterOptionsType.All)).Wait();
            // Prints the page size against the token's total, so a first page of 20 out of 45
            // matters prints "20 of 45".
            Console.WriteLine("Matters ({0} of {1}):", matters.Records.Length, matters.Token.TotalCount);
            foreach (var m in matters.Records) Console.WriteLine("  {0}  {1}  ({2})", m.FileNumber, m.Title, m.Client);

            // First throws when the user has no matters, ending the program with an unhandled
            // exception.
            var first = matters.Records.First();
            // The result is not used; the next lines read the matter and its documents back by
            // file number.
            app.GetMatter(first.FileNumber);
            var details = app.Matters.GetByFileNumber(first.FileNumber).Details;
            Console.WriteLine("Matter {0}: {1}, {2} {3}, {4}; {5} documents", details.FileNumber, details.Title, details.MatterType, details.Status, details.Stage,
                app.Documents.GetByFileNumber(first.FileNumber).Documents.Count);

            // The timeslip starts now, lasts 30 minutes and belongs to the first matter,
            // referenced by its ID.
            var created = app.Timeslips.Run(new CreateTimeslip(DateTimeOffset.Now, TimeSpan.FromMinutes(30), 1, first.ID, note: "Drafting (example)")).Wait();
            // Each branch fills one slot: success prints Result in {0}, refusal prints the error
            // in {1}, and Error?.Message gives null when there is no error.
            Console.WriteLine(created.WasSuccessful ? "Timeslip {0} recorded" : "Timeslip refused: {1}", created.Result, created.Error?.Message);
            // Reads back today's timeslips and prints only those whose ID matches the one just
            // created.
            var slips = app.Timeslips.Lookup(new LookupTimeslips(DateTimeOffset.Now.Date)).Wait();
            foreach (var s in slips.Records.Where(s => s.ID == created.Result))
                Console.WriteLine("Timeslip {0}: {1:yyyy-MM-dd} {2} {3} {4} min, {5} units, {6:0.00}, \"{7}\"", s.ID, s.ItemDate, s.FileNumber, s.ActivityDescription,
                    s.TimeWorked.TotalMinutes, s.Units, s.Amount, s.Note);

            // Built from the container's registrations, so it shares the app's configuration,
            // credentials, connection and serialiser.
            var tenants = new TenantConfigurationServicesClient(container.Resolve<IBelvoVioServiceConfiguration>(), container.Resolve<ITenantCredentials>(),
                container.Resolve<IHttpConnection>(), container.Resolve<ISerialisationService>());
            Console.WriteLine("Source system of {0}: {1}", app.Tenant, tenants.GetSourceSystem(null).Wait());

            app.Logout();
            Console.WriteLine("Logged out");
            return 0;
        }

        // The services' address, and plain http (a local stand-in has no certificate).
        public class ServicesAt : Module, ISecurityMode
        {
            private readonly string _url;

            public ServicesAt(string url) { _url = url; }

            public bool IsSecure { get { return false; } }

            protected override void Load(ContainerBuilder cb)
            {
                var settings = new InMemoryConfigurationProvider();
                // Only the authentication service's base URL comes from the command line.
                settings.Set("BelvoVioAuthenticationServiceBaseUrl", _url);
                cb.RegisterInstance(settings).As<IConfigurationProvider>();
                // Registers the module itself as ISecurityMode, so IsSecure is answered by this
                // instance.
                cb.RegisterInstance(this).As<ISecurityMode>();
                cb.RegisterType<DefaultDevice>().AsImplementedInterfaces();
                cb.RegisterType<DefaultAppSystemInfo>().AsImplementedInterfaces();
            }
        }
    }
}
