/*
 * Registers the client event types and builds the command side of the client. It wires centralised
 * host configuration from the authentication, host, security and anonymous-connection services. It
 * exposes the service host configuration as an observable, and creates a CommandServiceClient that
 * reads that observable and uses both the secure and the anonymous HTTP connections.
 */
using System;
using Autofac;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.BelvoVio.Domain.Client.Configuration;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries;
using MelnoMex.BelvoVio.Domain.Commanding;
using MelnoMex.BelvoVio.Interfaces.Data.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
	public class DomainCommandClientModule : Module
	{
		protected override void Load( ContainerBuilder cb )
		{
			// Client event registrations
			cb.RegisterEvents<LookupTimeslips>();
			cb.RegisterEvents<DomainEvent>();

			// The connection named "anonymous" is a separate registration from the default
			// IHttpConnection.
			cb.Register( ( c ) =>
				{
					var cr = c.Resolve<IComponentContext>();
					return new CentralisedClientHostConfiguration( cr.Resolve<IAuthenticationServiceConfiguration>(), cr.Resolve<IBelvoVioServiceHostConfiguration>(), cr.Resolve<ISecurityMode>(), cr.ResolveNamed<IHttpConnection>( "anonymous" ), cr.Resolve<IDisableCentralisedConfiguration>() );
				} )
				  .PreserveExistingDefaults()
				  .AsImplementedInterfaces()
				  .SingleInstance();

			// The lambda is typed for IBelvoVioServicesConfiguration, but it is exposed only as
			// IObservable<IBelvoVioServiceHostConfiguration>. SingleInstance means
			// MonitorConfiguration is called once and every consumer shares that observable.
			cb.Register<IObservable<MelnoMex.BelvoVio.Domain.Client.Configuration.IBelvoVioServicesConfiguration>>( ( c ) => c.Resolve<IComponentContext>().Resolve<IRvServiceHostConfiguration>().MonitorConfiguration() )
                .As<IObservable<IBelvoVioServiceHostConfiguration>>()
                .SingleInstance();

			cb.Register( ( c ) =>
			{
				var cr = c.Resolve<IComponentContext>();

				var anonymous = cr.ResolveNamed<IHttpConnection>( "anonymous" );
				var secure = cr.Resolve<IHttpConnection>();
				var credentials = cr.Resolve<ITenantCredentials>();

                // The secure connection is the default IHttpConnection, and the anonymous one is
                // the named registration.
                return new CommandServiceClient( cr.Resolve<IObservable<IBelvoVioServiceHostConfiguration>>(), secure, anonymous, credentials );
			} )
      .As<ICommandService>()
			.SingleInstance();

			base.Load( cb );
		}
	}
}
