/*
 * Autofac module that registers the client app's services, nearly all as single instances. It
 * builds one HttpClient shared under a plain and an "anonymous" registration, an anonymous
 * connection on top of it, configuration, credential and authentication services, and finally
 * RvApp from these. Registrations marked PreserveExistingDefaults yield to any registration for
 * the same service made earlier, so a host can supply its own encryption service, reliability
 * manager or host configuration first.
 */
using System.Reactive.Linq;
using Autofac;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Common.Client.Http;
using MelnoMex.Common.Client.Reliability;
using MelnoMex.Core.Interfaces.Reliability;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.Interfaces.Client.IoC;
using MelnoMex.Interfaces.Client.Services;
using MelnoMex.BelvoVio.Domain.Client.Configuration;
using MelnoMex.BelvoVio.Domain.Http;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using MelnoMex.Common.Client.Extensions;
using Module = Autofac.Module;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public class RvAppModule : Module
    {
        protected override void Load(ContainerBuilder cb)
        {
            cb.RegisterType<ActiveSecurityMode>().AsImplementedInterfaces().SingleInstance();

            // Registered both as plain HttpClient and under the name "anonymous", so the anonymous
            // connection and the authentication client get this same instance.
            cb.Register((c =>
            {
                var cc = c.Resolve<IComponentContext>();
                var handler = new MelnoMex.Common.Client.Http.TransferCompressionHandler();
                var httpClient = new HttpClient(handler);
                var timeout = cc.Resolve<IBelvoVioConfiguration>().OperationTimeoutInMinutes;
                
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // An OperationTimeoutInMinutes of 0 counts as unset: 10 gives a ten-minute
                // timeout, and 0 gives five minutes.
                httpClient.Timeout = TimeSpan.FromMinutes(timeout == 0 ? 5 : timeout);

                return httpClient;
            })).AsSelf().Named<HttpClient>("anonymous").SingleInstance();

            cb.Register(c => {
                var cc = c.Resolve<IComponentContext>();
                return new AnonymousHttpConnection(cc.ResolveNamed<HttpClient>("anonymous"), cc.Resolve<IReliabilityManager>());})
                .Named<IHttpConnection>("anonymous").SingleInstance();

             cb.Register(c => 
                {
                    var cc = c.Resolve<IComponentContext>();
                    // Registered once, so every consumer shares the same observable returned by
                    // MonitorConfiguration.
                    return cc.Resolve<IRvServiceHostConfiguration>().MonitorConfiguration();
                })
                .As<IObservable<IBelvoVioServiceHostConfiguration>>().SingleInstance();

            cb.RegisterType<NoOpEncryptionService>().AsImplementedInterfaces().SingleInstance().PreserveExistingDefaults();

            cb.RegisterType<ReliabilityManager>().AsImplementedInterfaces().SingleInstance().PreserveExistingDefaults();
            cb.RegisterType<AppBelvoVioServiceHostConfiguration>().AsImplementedInterfaces().SingleInstance().PreserveExistingDefaults();
            // Not marked PreserveExistingDefaults, so it becomes the default
            // IConfigurationProvider over any earlier one; BelvoVioClientConfiguration and RvApp
            // both receive it.
            cb.RegisterType<InMemoryConfigurationProvider>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<TenantCredentials>().AsSelf().AsImplementedInterfaces().SingleInstance();

            cb.RegisterType<BelvoVioClientConfiguration>().AsImplementedInterfaces().SingleInstance();
            cb.Register(c =>
                {
                    var cc = c.Resolve<IComponentContext>();
                    return new CentralisedClientHostConfiguration(
                        cc.Resolve<IAuthenticationServiceConfiguration>(),
                        cc.Resolve<IBelvoVioServiceHostConfiguration>(),
                        cc.Resolve<ISecurityMode>(),
                        cc.ResolveNamed<IHttpConnection>("anonymous"),
                        cc.Resolve<IDisableCentralisedConfiguration>()
                    );
                }).AsImplementedInterfaces().SingleInstance();

            cb.Register(c =>
            {
                var cc = c.Resolve<IComponentContext>();
                // Gets its own ReliabilityManager, built from an empty configuration stream and
                // null, rather than the shared registered one; it also gets the plain HttpClient
                // registration.
                return new UserAuthenticationServiceClient(cc.Resolve<IRvServiceHostConfiguration>(),
                    cc.Resolve<IUserCredentials>(), cc.Resolve<ISecurityMode>(), new ReliabilityManager(Observable.Empty<IBelvoVioConfiguration>(), null), cc.Resolve<HttpClient>());
            }).AsSelf()
                .As<IAuthenticationService<UserAccessToken, IUserCredentials>>()
                .As<IUserAuthenticationService>()
                .SingleInstance();

            // Built through constructor injection; the same instance serves every interface it
            // implements.
            cb.RegisterType<AuthenticatedHttpConnection<UserAccessToken, IUserCredentials>>()
                .AsSelf().AsImplementedInterfaces()
                .SingleInstance();

            cb.Register<RvApp>(container =>
            {
                // The app container is the one the client was built in (BelvoVioClientContainer
                // registers itself as IApplicationContainer).
                var appContainer = container.Resolve<IApplicationContainer>();

                // Runs once because RvApp is a single instance: every HTTP error from the app
                // container is passed to its OnError as its message.
                appContainer.GetHttpErrors().Subscribe(error => appContainer.OnError(error.Message));
                return new RvApp(container.Resolve<IAuthenticationService<UserAccessToken, IUserCredentials>>(), container.Resolve<IRvServiceHostConfiguration>(), container.Resolve<Commanding.ICommandService>(), container.Resolve<ITenantCredentials>(), container.Resolve<IConfigurationProvider>(), container.Resolve<IEncryptStuff>());
            }).AsSelf().SingleInstance();

            // This single UserCredentials instance is what the authentication client receives as
            // IUserCredentials.
            cb.Register(_ => new MelnoMex.Common.Client.Http.UserCredentials()).AsSelf().AsImplementedInterfaces().SingleInstance();
            
            base.Load(cb);
        }
    }
}
