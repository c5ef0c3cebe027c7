using System;
using System.Net.Http;
using System.Reactive.Linq;
using System.Text;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Commands;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Commanding;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Data.Querys;
using MelnoMex.BelvoVio.Domain.Events;
using Newtonsoft.Json;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// Sends commands and queries to the firm's command service ({services}/command,
    /// {services}/query, {services}/service) as JSON with their type, once the service's address
    /// is known. Tenant commands and queries go as the signed-in user and are stamped with the
    /// current tenant when they name none; anonymous ones go without signing in. An answer that
    /// is not a success fails with HttpRequestException.
    /// </summary>
    public class CommandServiceClient : ICommandService
    {
        private readonly IObservable<IBelvoVioServiceHostConfiguration> _configuration;
        private readonly IHttpConnection _secure;
        private readonly IHttpConnection _anonymous;
        private readonly ITenantCredentials _credentials;

        public CommandServiceClient(IObservable<IBelvoVioServiceHostConfiguration> configuration, IHttpConnection secure, IHttpConnection anonymous, ITenantCredentials credentials)
        {
            _configuration = configuration;
            _secure = secure;
            _anonymous = anonymous;
            _credentials = credentials;
        }

        public IObservable<T> Run<T>(TenantQry<T> query)
        {
            if (!query.HasTenantSpecified()) query.AssignTenant(_credentials.Tenant);
            return Send<T>(_secure, "query", query);
        }

        public IObservable<DomainCommandResult<T>> Run<T>(TenantCmd<T> cmd)
        {
            if (!cmd.HasTenantSpecified()) cmd.AssignTenant(_credentials.Tenant);
            return Send<DomainCommandResult<T>>(_secure, "command", cmd);
        }

        public IObservable<DomainCommandResult<T>> Run<T>(AnonymousCmd<T> cmd)
        {
            return Send<DomainCommandResult<T>>(_anonymous, "command", cmd);
        }

        public IObservable<CommandResult> Run(IServiceCommand cmd)
        {
            return Send<CommandResult>(_secure, "service", cmd);
        }

        public IObservable<T> Run<T>(AnonymousQry<T> cmd)
        {
            return Send<T>(_anonymous, "query", cmd);
        }

        private IObservable<T> Send<T>(IHttpConnection connection, string path, object message)
        {
            return _configuration.FirstAsync().SelectMany(cfg =>
            {
                var body = JsonConvert.SerializeObject(new { Type = message.GetType().FullName, Message = message }, TenantDomainEventExtensions.DefaultSettings);
                return connection.Call(c => c.PostAsync("{0}/{1}".FormatWith(cfg.BelvoVioServicesBaseUrl.TrimEnd('/'), path), new StringContent(body, Encoding.UTF8, "application/json")));
            })
            .SelectMany(r => r.EnsureSuccessStatusCode().Content.ReadAsStringAsync())
            .Select(json => (T)json.FromJson(typeof(T)));
        }
    }
}
