/*
 * Sets up the client application: the constructor hands the log and ready callbacks to the base
 * class, GetContainer wraps the modules from Setup in a BelvoVioClientContainer, and Built pulls
 * the app and user credentials out of the finished container. Built uses Container.Container, so
 * it needs the container to exist first.
 */
using System;
using Autofac;
using Autofac.Core;
using MelnoMex.Common.Client.Http;
using MelnoMex.Interfaces.Client.Logging;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public class BelvoVioClientApplicationManager : BelvoVioApplicationManager<BelvoVioClientContainer>
    {
        public UserCredentials Credentials
        {
            get; set;
        }
        public RvApp App
        {
            get;
            private set;
        }

        public BelvoVioClientApplicationManager( Action<LogMessage<string>> information, Action<LogMessage<Exception>> errors, Action<object> ready = null, params IModule[] modules )
          : base( information, errors, ready, modules )
        {
        }

        public override BelvoVioClientContainer GetContainer( IModule[] modules )
        {
            return new BelvoVioClientContainer( modules );
        }

        /// <summary>
        /// App has a private setter, and in this class only this method sets it. Credentials is
        /// replaced by whatever the container resolves.
        /// </summary>
        public override void Built()
        {
            App = Container.Container.Resolve<RvApp>();

            Credentials = Container.Container.Resolve<UserCredentials>();
        }

        /// <summary>
        /// Core dependencies come first, then the command client, then the app module.
        /// </summary>
        public override IModule[] Setup()
        {
            return new IModule[] {
        // Caution:  Careful with modules referencing classes in this assembly
        // as this will static constructors can turn up unexpectedly.
        new BelvoVioClientCoreDependencies(),
        new DomainCommandClientModule(),
        new RvAppModule()
      };
        }
    }
}
