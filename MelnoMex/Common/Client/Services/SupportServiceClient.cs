/*
 * Both sends go through Post. Post reads BaseUrl only when the result is subscribed to, serialises
 * the body with Json.NET, posts it on the given connection and emits Unit when the status is a
 * success.
 */
using System;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Core.Interfaces.Events;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.Interfaces.Client.Logging;
using MelnoMex.Interfaces.Client.Services;
using Newtonsoft.Json;

namespace MelnoMex.Common.Client.Services
{
    /// <summary>
    /// Client of the support service at BaseUrl: errors go to {BaseUrl}/errors and status
    /// reports to {BaseUrl}/status, each tagged with the tenant and the app's name and version.
    /// Sending before BaseUrl is known fails with InvalidOperationException.
    /// </summary>
    public class SupportServiceClient : ReportsStatus, ISupportService
    {
        private readonly IHttpConnection _client;
        private readonly IMelnoMexSystemInfo _systemInfo;
        private readonly ITenantCredentials _credentials;

        public SupportServiceClient(IHttpConnection client, ICreateEvents eventFactory, IMelnoMexSystemInfo systemInfo, ITenantCredentials credentials)
        {
            _client = client;
            _systemInfo = systemInfo;
            _credentials = credentials;
        }

        public string BaseUrl { get; set; }

        public IObservable<Unit> SendError(ErrorReport report)
        {
            // Only the error's ToString text is sent, which holds its type, message, inner errors
            // and stack trace; the names Version, Reporter and Timestamp come from the members
            // used.
            return Post("errors", new
            {
                Tenant = report.Tenant ?? _credentials.Tenant,
                System = _systemInfo.Name,
                _systemInfo.Version,
                report.Reporter,
                report.Timestamp,
                Error = report.Error == null ? null : report.Error.ToString()
            });
        }

        public IObservable<Unit> SendStatus(SystemStatusEvent status)
        {
            // The caller's status object is changed in place: only its null fields are filled from
            // the credentials and system info before posting.
            status.Tenant = status.Tenant ?? _credentials.Tenant;
            status.SystemName = status.SystemName ?? _systemInfo.Name;
            status.Version = status.Version ?? _systemInfo.Version;
            return Post("status", status);
        }

        private IObservable<Unit> Post(string path, object body)
        {
            // Defer reads BaseUrl and builds a new request at each subscription, so setting the
            // URL after calling but before subscribing still works.
            return Observable.Defer(() =>
            {
                if (string.IsNullOrWhiteSpace(BaseUrl)) return Observable.Throw<Unit>(new InvalidOperationException("The support service url is not known yet"));

                var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                // TrimEnd avoids a double slash: a BaseUrl of "support/" with path "errors" gives
                // "support/errors".
                return _client.Call(c => c.PostAsync("{0}/{1}".FormatWith(BaseUrl.TrimEnd('/'), path), content))
                    .Select(r => { r.EnsureSuccessStatusCode(); return Unit.Default; });
            });
        }
    }
}
