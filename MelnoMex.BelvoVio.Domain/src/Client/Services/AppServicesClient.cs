/*
 * Base for authenticated service clients that hands each emitted host configuration to the derived
 * class; with a null configuration source, none is ever handed over.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    using System;

    using MelnoMex.Common.Client.Http;
    using MelnoMex.Interfaces.Client.Configuration;
    using MelnoMex.Interfaces.Client.Http;

    public abstract class AppServicesClient : AuthenticatedServiceClient
    {
        protected AppServicesClient(
            IObservable<IBelvoVioServiceHostConfiguration> configuration,
            IHttpConnection connection)
            : base(connection)
        {
            configuration?.Subscribe(SetConfiguration).DisposedBy(this);
        }

        /// <summary>
        /// Called from a subscription made in the base constructor, so a value emitted
        /// synchronously on subscribe arrives before the derived constructor body has run.
        /// </summary>
        protected abstract void SetConfiguration(IBelvoVioServiceHostConfiguration cfg);
    }
}
