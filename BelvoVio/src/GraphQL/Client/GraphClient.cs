/*
 * Sends GraphQL queries, mutations and telemetry payloads through one shared HttpClient owned by a
 * process-wide singleton. SetUser, UpdateToken and UpdateUrl set default headers and the base URL,
 * and every later request reuses them. Query and Mutate build a query string with GraphQLBuilder
 * and pass it to Post. Post posts it to the GraphQL path, deserializes the reply into the caller's
 * type and invokes the error and/or success callbacks. Post also records call duration as an
 * analytics event, and pushes false on HasConnection when a connection is refused.
 */
namespace BelvoVio.GraphQL.Client
{
    using System;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using BelvoVio.GraphQL.Client.Query.Generic;
    using System.Linq;
    using System.Net.Http.Headers;
    using System.Collections.Generic;
    using Newtonsoft.Json.Converters;
    using System.Threading;
    using Splat;
    using Plugin.DeviceInfo;
    using BelvoVio.GraphQL.Client.Models.Lead;
    using System.Reactive.Subjects;
    using BelvoVio.Controls;
    using Microsoft.Azure.Mobile.Analytics;

    public class GraphClient
    {
        /// <summary>
        /// The constructor is private, so headers, URL and reauth action set through this instance
        /// are global to the app.
        /// </summary>
        public static GraphClient Instance { get; } = new GraphClient();

        private readonly SemaphoreSlim _singleThread = new SemaphoreSlim(1);

        private readonly HttpClient _client;

        private string _authToken;

        private string _serverUrl;

        /// <summary>
        /// Only ever receives false, and only from Post when an exception message contains
        /// "Connection Refused"; nothing in this class pushes true.
        /// </summary>
        public Subject<bool> HasConnection { get; }

        private string UserName { get; set; }

        private string TenantId { get; set; }

        /// <summary>
        /// Runs synchronously at the start of each Query overload; it defaults to a no-op so
        /// queries work before SetReauthAction is called.
        /// </summary>
        private Action _reauthAction { get; set; }

        private GraphClient()
        {
            _client = new HttpClient();
            _client.DefaultRequestHeaders.Add("authorization", "Unauthorized");
            HasConnection = new Subject<bool>();
            _reauthAction = () => { };
        }

        public void SetUser(string userName, string tenantId, Guid? deviceId = null)
        {
            UserName = userName;
            TenantId = tenantId;
            if (deviceId.HasValue)
            {
                // The device header is replaced only when a device ID is given, so a null argument
                // keeps any earlier value; the value reads Xamarin-, the GUID, a dash and the
                // device model.
                _client.DefaultRequestHeaders.Remove("User-Device");
                _client.DefaultRequestHeaders.Add("User-Device",
                    $"Xamarin-{deviceId}-{CrossDeviceInfo.Current.Model}");
            }
        }

        public void UpdateToken(string token)
        {
            _authToken = token;
            // Removing first keeps a single authorization value on every later request, including
            // the telemetry posts.
            _client.DefaultRequestHeaders.Remove("authorization");
            _client.DefaultRequestHeaders.Add("authorization", "Bearer " + _authToken);
        }

        public void UpdateUrl(string url)
        {
            // Used as a plain string prefix: "/api/graphql" or a telemetry path is appended
            // directly, so a trailing slash here gives a double slash.
            _serverUrl = url;
        }

        public void SetReauthAction(Action reauthAction)
        {
            _reauthAction = reauthAction;
        }



        public string GetAccessUrl()
        {
            return _serverUrl;
        }

        /// <summary>
        /// Only the Query overloads run the reauth action; mutations go straight to Post. The full
        /// type name becomes the telemetry query name.
        /// </summary>
        public async Task Query<T>(T obj, Action<T> onSuccess, Action<GraphResult<IGraphObject>> onError) where T : GraphQuery, new()
        {
            _reauthAction();
            var query = GraphQLBuilder.ConstructStringFromQuery(obj);
            await Post(obj.GetType().ToString(), query, onSuccess, onError);
        }

        public async Task Query<T>(QueryFragment<T> obj, Action<T> onSuccess, Action<GraphResult<IGraphObject>> onError) where T : GraphQuery, new()
        {
            _reauthAction();
            var query = GraphQLBuilder.ConstructStringFromQuery(obj);
            await Post(obj.GetType().ToString(), query, onSuccess, onError);
        }

        public async Task Mutate<T>(T obj, Action<T> onSuccess, Action<GraphResult<IGraphObject>> onError) where T : GraphMutation, new()
        {
            var query = GraphQLBuilder.ConstructMutation(obj);
            await Post(obj.GetType().ToString(), query, onSuccess, onError);
        }

        public async Task Mutate(GraphMutation obj, Action onSuccess, Action<GraphResult<IGraphObject>> onError)
        {
            var query = GraphQLBuilder.ConstructMutation(obj);
            // The reply is deserialized as the base GraphMutation type and then dropped, so the
            // success callback gets no payload.
            await Post<GraphMutation>(obj.GetType().ToString(), query, _ => onSuccess(), onError);
        }

        /// <summary>
        /// An HTTP failure gives one onError with the reason phrase. GraphQL errors give onError
        /// and may still reach onSuccess. Any exception becomes an onError carrying a fresh T. This
        /// includes one thrown by a callback, except a NullReferenceException from onSuccess.
        /// </summary>
        public async Task Post<T>(string queryTypeName, string query, Action<T> onSuccess, Action<GraphResult<IGraphObject>> onError)
            where T : IGraphObject, new()
        {
            var start = DateTime.Now;

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(new
                {
                    query
                }, new JsonSerializerSettings
                {
                    DateParseHandling = DateParseHandling.None,
                    Converters = new List<JsonConverter> { new StringEnumConverter() }
                }), Encoding.UTF8, "application/json");
                HttpResponseMessage httpResponse = await _client.PostAsync(_serverUrl + "/api/graphql", content);

                var result = await httpResponse.Content.ReadAsStringAsync();

                // Non-success replies stop here: no deserialization, no success callback and no
                // telemetry event.
                if (!httpResponse.IsSuccessStatusCode)
                {
                    onError(new GraphResult<IGraphObject>
                    {
                        Data = default(T),
                        Errors = new[]
                        {
                            new GraphError(httpResponse.ReasonPhrase)
                        }
                    });
                    return;
                }

                var res = JsonConvert.DeserializeObject<GraphResult<T>>(result);
                if (res.Errors != null)
                {
                    onError(new GraphResult<IGraphObject>
                    {
                        Data = res.Data,
                        Errors = res.Errors
                    });
                    // Errors alone do not end the call; it stops only on a "not authenticated" or
                    // "instance of object" message (case-insensitive substrings) or on null data.
                    // Example: an error "Field denied" with one populated data field gives
                    // onError, then onSuccess.
                    if (res.Errors.Any(s => s.Message.ToLower().Contains("not authenticated")))
                        return;
                    if (res.Errors.Any(s => s.Message.ToLower().Contains("instance of object")))
                        return;
                    if (res.Data == null)
                        return;
                }
                // A null Data with no errors throws on GetType and is swallowed, so neither
                // callback runs but telemetry is still sent. An exception of that type from
                // onSuccess is swallowed the same way.
                try
                {
                    var hasProperty = false;
                    // Counts the reply as having content only if a public property other than
                    // VariableList or QueryId is non-null. A reply whose only set value is QueryId
                    // calls no callback.
                    foreach (var prop in res.Data.GetType().GetProperties())
                    {
                        if (prop.Name != "VariableList"
                            && prop.Name != "QueryId"
                            && prop.GetValue(res.Data) != null)
                        {
                            hasProperty = true;
                        }
                    }
                    if (hasProperty)
                        onSuccess(res.Data);
                } catch (NullReferenceException)
                {
                }

                const string telemetryEvent = "Mobile Trace";
                var properties = new Dictionary<string, string>
                {
                    {"Tenant", TenantId},
                    {"User", UserName},
                    {"Duration", (DateTime.Now - start).ToString()},
                    {"Query Name", queryTypeName}
                };
                Analytics.TrackEvent(telemetryEvent, properties);
            }
            catch (Exception exc)
            {
                // Data is a new T rather than null, which is what the new() constraint allows.
                onError(new GraphResult<IGraphObject>
                {
                    Data = new T(),
                    Errors = new[]
                    {
                        new GraphError(exc.Message)
                    }
                });

                // Case-sensitive match; timeouts and other failures leave HasConnection silent.
                if (exc.Message.Contains("Connection Refused"))
                {
                    HasConnection.OnNext(false);
                }

                var properties = new Dictionary<string, string>
                {
                    {"Tenant", TenantId},
                    {"User", UserName},
                    {"Duration", (DateTime.Now - start).ToString()},
                    {"Query Name", queryTypeName}
                };
            }
        }

        #region Analytics
        public async Task PostAnalytics(AppEvents events)
        {
            var content = new StringContent(JsonConvert.SerializeObject(events, new JsonSerializerSettings
            {
                Converters = new List<JsonConverter> { new StringEnumConverter() }
            }), Encoding.UTF8, "application/json");

            await PostToEndpoint(content, "/api/telemetry/clientevents");
        }

        public async Task PostPhoneData(TelemetryData data)
        {
            var content = new StringContent(JsonConvert.SerializeObject(data, new JsonSerializerSettings
            {
                Converters = new List<JsonConverter> { new StringEnumConverter() }
            }), Encoding.UTF8, "application/json");

            await PostToEndpoint(content, "/api/telemetry/tracktrace");
        }

        /// <summary>
        /// Unlike Post, nothing is caught: network exceptions reach the caller, and a non-success
        /// status is read but not reported.
        /// </summary>
        public async Task PostToEndpoint(StringContent data, string endPoint)
        {
            var httpResponse = await _client.PostAsync(_serverUrl + endPoint, data);

            var result = await httpResponse.Content.ReadAsStringAsync();
        }
        #endregion
    }
}
