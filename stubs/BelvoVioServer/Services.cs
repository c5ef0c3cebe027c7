// Stand-in for the firm's older services that part 003's client calls, from the same store and users as
// the GraphQL side: the token service (/token), the tenant configuration service (/configuration/...) and
// the command service (/command, /query: a message as JSON with its type, handed by 003's own mediators to
// the handlers in Handlers.cs), events and support reports. Everything but the token, a tenant's service hosts and
// anonymous messages (a password reset) needs a valid token.
using System.Reactive.Linq;
using MelnoMex.BelvoVio.Domain.Client;
using MelnoMex.BelvoVio.Domain.Commanding;
using MelnoMex.Common.Client.Commands;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Data.Querys;
using MelnoMex.BelvoVio.Domain.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelvoVioServer;

public static class Services
{
    /// <summary>Per tenant: the host its app is redirected to and its publisher's allowed address.</summary>
    static readonly Dictionary<string, string> Redirection = new(StringComparer.OrdinalIgnoreCase), Firewall = new(StringComparer.OrdinalIgnoreCase);
    static readonly HashSet<string> Provisioned = new(StringComparer.OrdinalIgnoreCase);

    public static void Map(WebApplication app, Store store)
    {
        bool Known(string tenant) => string.Equals(tenant, store.Tenant.Id, StringComparison.OrdinalIgnoreCase) || Provisioned.Contains(tenant);
        string Base(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}";

        // Answers with the user of the request's bearer token, or 401 when there is none (unless the body is open to all).
        RequestDelegate Secured(Func<HttpContext, User, string, IResult> answer, Func<string, bool> open = null) => async context =>
        {
            var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
            var header = context.Request.Headers.Authorization.ToString();
            IResult result;
            lock (store.Lock)
            {
                var user = header.StartsWith("Bearer ") ? store.UserFor(header[7..].Trim(), "access") : null;
                context.Items["info"] = $"user={user?.Email ?? "-"}";
                result = user == null && open?.Invoke(body) != true ? Results.Text("Not Authenticated", statusCode: 401) : answer(context, user, body);
            }
            await result.ExecuteAsync(context);
        };

        app.MapPost("/token", async context =>
        {
            var form = await context.Request.ReadFormAsync();
            IResult result;
            lock (store.Lock)
            {
                var u = form["grant_type"] == "password" && Known(form["tenant"])
                    ? store.Users.FirstOrDefault(x => string.Equals(x.Email, form["username"], StringComparison.OrdinalIgnoreCase) && x.PasswordHash == Store.Hash(form["password"]))
                    : null;
                context.Items["info"] = $"user={u?.Email ?? form["username"]}";
                result = u == null
                    ? Results.Json(new Dictionary<string, string> { ["error"] = "invalid_grant", ["error_description"] = "The user name or password is incorrect." }, statusCode: 401)
                    : Results.Json(new Dictionary<string, object>
                    {
                        ["access_token"] = store.NewToken(u, "access", TimeSpan.FromSeconds(Store.ExpiresIn)), ["token_type"] = "bearer",
                        ["expires_in"] = Store.ExpiresIn, ["userName"] = u.Email, ["name"] = u.FriendlyName,
                        ["role"] = u.IsAdministrator ? "Administrator" : u.IsStaff ? "Staff" : "Client"
                    });
                if (u != null) store.SaveTokens();
            }
            await result.ExecuteAsync(context);
        });

        app.MapGet("/configuration/services/{tenant}", (HttpContext c, string tenant) => !Known(tenant) ? Results.NotFound() : Results.Json(HostsOf(tenant, Base(c))));
        app.MapGet("/configuration/services/{tenant}/sourceSystem", Secured((c, u, body) => Known(Tenant(c)) ? Results.Text(store.Tenant.Settings["sourceSystem"]) : Results.NotFound()));
        app.MapPost("/configuration/services/{tenant}/sourceSystem", Secured((c, u, body) =>
        {
            if (!Known(Tenant(c))) return Results.NotFound();
            if (!Enum.TryParse<SourceSystems>(Text(body), out var system)) return Results.BadRequest("Unknown source system");
            store.Tenant.Settings["sourceSystem"] = ((int)system).ToString();
            return Results.Ok();
        }));
        app.MapPost("/configuration/services/{tenant}/redirection", Secured((c, u, body) => Set(c, Redirection, body)));
        app.MapGet("/configuration/publisher/{tenant}", Secured((c, u, body) => !Known(Tenant(c)) ? Results.NotFound() : Results.Json(new Dictionary<string, string>
            { ["Tenant"] = Tenant(c), ["PublisherUrl"] = $"{Base(c)}/publisher/{Tenant(c)}", ["AllowedIpAddress"] = Firewall.GetValueOrDefault(Tenant(c)) })));
        app.MapPost("/configuration/publisher/{tenant}/firewall", Secured((c, u, body) => Set(c, Firewall, body)));
        app.MapDelete("/configuration/publisher/{tenant}", Secured((c, u, body) => Known(Tenant(c)) && Firewall.Remove(Tenant(c)) ? Results.Ok() : Results.NotFound()));
        app.MapPost("/configuration/provisioning/{tenant}", Secured((c, u, body) => Known(Tenant(c)) ? Results.Conflict() : Provisioned.Add(Tenant(c)) ? Results.Ok() : Results.Conflict()));

        foreach (var path in new[] { "command", "query" })
            app.MapPost("/" + path, Secured((c, u, body) =>
            {
                var json = JObject.Parse(body);
                var type = MessageType(json);
                if (type == null) return Results.BadRequest($"Unknown message {json["Type"]}");
                var handlers = new Handlers(store, u, Base(c));
                SingleInstanceFactory factory = t => t.IsInstanceOfType(handlers) ? handlers : null;
                var message = json["Message"].ToString().FromJson(type);
                c.Items["info"] += $" {type.Name}";
                try
                {
                    var answer = path == "command"
                        ? new BelvoVioCommandMediator(factory).Send<IObservable<object>>(message, ResultOf(type, typeof(TenantCmd<>)))
                        : new BelvoVioQueryMediator(factory).Send<IObservable<object>>(message, ResultOf(type, typeof(TenantQry<>)));
                    return Results.Text(JsonConvert.SerializeObject(answer.Wait(), TenantDomainEventExtensions.DefaultSettings), "application/json");
                }
                catch (Exception e)
                {
                    c.Items["info"] += $" error={e.Message}";
                    return Results.BadRequest(e.Message);
                }
            }, body => MessageType(JObject.Parse(body)) is Type t && (Closes(t, typeof(AnonymousCmd<>)) || Closes(t, typeof(AnonymousQry<>)))));

        foreach (var path in new[] { "events", "errors", "status" })
            app.MapPost("/" + path, Secured((c, u, body) =>
            {
                store.Telemetry.Add($"{DateTime.UtcNow:o} /{path} {u.Email} {body}");
                c.Items["info"] += $" {body.Length} bytes stored";
                return Results.Ok();
            }));
    }

    /// <summary>Where a tenant's services live: here, unless its app was redirected to another host.</summary>
    public static Dictionary<string, string> HostsOf(string tenant, string baseUrl) => new()
    {
        ["Tenant"] = tenant, ["BelvoVioServicesBaseUrl"] = Redirection.TryGetValue(tenant, out var host) ? $"{new Uri(baseUrl).Scheme}://{host}" : baseUrl,
        ["SupportServicesBaseUrl"] = baseUrl, ["BelvoVioAuthenticationServiceBaseUrl"] = baseUrl
    };

    static string Tenant(HttpContext c) => (string)c.Request.RouteValues["tenant"];

    static IResult Set(HttpContext c, Dictionary<string, string> values, string body)
    {
        values[Tenant(c)] = Text(body);
        return Results.Ok();
    }

    /// <summary>A body sent as a JSON string, as its text.</summary>
    static string Text(string body) => body.StartsWith('"') ? JsonConvert.DeserializeObject<string>(body) : body;

    static Type MessageType(JObject json) =>
        new[] { typeof(TenantCmd<>).Assembly, typeof(BelvoVioCommandMediator).Assembly }.Select(a => a.GetType((string)json["Type"])).FirstOrDefault(t => t != null);

    static bool Closes(Type type, Type open)
    {
        for (; type != null; type = type.BaseType) if (type.IsGenericType && type.GetGenericTypeDefinition() == open) return true;
        return false;
    }

    /// <summary>The T of the TenantCmd&lt;T&gt; or TenantQry&lt;T&gt; the message's type derives from.</summary>
    static Type ResultOf(Type type, Type open)
    {
        while (!(type.IsGenericType && type.GetGenericTypeDefinition() == open)) type = type.BaseType;
        return type.GetGenericArguments()[0];
    }
}
