using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.BelvoVio.Domain.Client.Services;
using Newtonsoft.Json;

namespace MelnoMex.BelvoVio.Domain.Events
{
    /// <summary>
    /// Sends events to the firm's event service ({services}/events) as the signed-in user, each
    /// with its type name. An answer that is not a success fails with HttpRequestException.
    /// </summary>
    public class EventsServiceClient : IEventServiceClient
    {
        private readonly IObservable<IBelvoVioServiceHostConfiguration> _configuration;
        private readonly IHttpConnection _connection;

        public EventsServiceClient(IObservable<IBelvoVioServiceHostConfiguration> configuration, IHttpConnection connection)
        {
            _configuration = configuration;
            _connection = connection;
        }

        public IObservable<Unit> Publish(IEnumerable<IEvent> events)
        {
            var batch = events.Select(e => new { Type = e.GetType().FullName, Event = e }).ToArray();
            return _configuration.FirstAsync().SelectMany(cfg =>
                    _connection.Call(c => c.PostAsync("{0}/events".FormatWith(cfg.BelvoVioServicesBaseUrl.TrimEnd('/')),
                        new StringContent(JsonConvert.SerializeObject(batch), Encoding.UTF8, "application/json"))))
                .Select(r => { r.EnsureSuccessStatusCode(); return Unit.Default; });
        }
    }
}
