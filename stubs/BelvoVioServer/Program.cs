// Stand-in for the app's server: an ASP.NET Core host answering the app's GraphQL, telemetry and file requests, and the older
// token, tenant configuration and command services part 003 calls (Services.cs),
// from an in-memory store. Start: dotnet run --project stubs/BelvoVioServer -- 5080   (or -- --urls http://127.0.0.1:5080)
using System.Diagnostics;
using System.Text.Json;
using BelvoVioServer;

var port = args.FirstOrDefault(a => int.TryParse(a, out _)) ?? "5080";
var builder = WebApplication.CreateBuilder(args.Where(a => !int.TryParse(a, out _)).ToArray());
builder.Logging.ClearProviders();
if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
var app = builder.Build();
var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
store.KeepTokensIn(Environment.GetEnvironmentVariable("BELVOVIO_SERVER_DATA") ?? AppContext.BaseDirectory);

app.Use(async (context, next) =>
{
    var watch = Stopwatch.StartNew();
    await next();
    Console.WriteLine($"{DateTime.UtcNow:HH:mm:ss} {context.Request.Method} {context.Request.Path}{context.Request.QueryString} {context.Response.StatusCode} " +
        $"{watch.ElapsedMilliseconds}ms {context.Items["info"]}");
});

app.MapPost("/api/graphql", async context =>
{
    string query;
    try { query = (await JsonDocument.ParseAsync(context.Request.Body)).RootElement.GetProperty("query").GetString(); }
    catch (Exception) { query = null; }
    var reply = new Dictionary<string, object>();
    try
    {
        var op = Executor.Operation(query ?? throw new Exception("The body must be {\"query\": \"...\"}"));
        var fields = Executor.RootFields(op).ToList();
        var header = context.Request.Headers.Authorization.ToString();
        lock (store.Lock)
        {
            var user = header.StartsWith("Bearer ") ? store.UserFor(header[7..].Trim(), "access") : null;
            context.Items["info"] = $"{op.Operation.ToString().ToLowerInvariant()} {string.Join(",", fields)} user={user?.Email ?? "-"}";
            if (user == null && fields.Any(f => !Resolvers.Public.Contains(f)))
                throw new Exception("Not Authenticated");
            var resolvers = new Resolvers(store, user, $"{context.Request.Scheme}://{context.Request.Host}");
            var result = Executor.Run(op, op.Operation == GraphQLParser.AST.OperationType.Mutation ? resolvers.MutationRoot() : resolvers.QueryRoot());
            reply["data"] = result.Data;
            if (result.Errors.Count > 0) reply["errors"] = result.Errors.Select(e => new { message = e }).ToList();
            store.SaveTokens();
        }
    }
    catch (Exception e)
    {
        reply["errors"] = new[] { new { message = e.Message } };
    }
    if (reply.ContainsKey("errors")) context.Items["info"] += $" errors={JsonSerializer.Serialize(reply["errors"])}";
    await context.Response.WriteAsJsonAsync(reply, Program.Json);
});

foreach (var path in new[] { "/api/telemetry/tracktrace", "/api/telemetry/clientevents" })
    app.MapPost(path, async context =>
    {
        var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
        lock (store.Lock) store.Telemetry.Add($"{DateTime.UtcNow:o} {path} {body}");
        context.Items["info"] = $"{body.Length} bytes stored";
        await context.Response.WriteAsync("");
    });

app.MapGet("/files/doc/{id:int}", (int id) =>
{
    var doc = store.Matters.SelectMany(m => m.Documents).Concat(store.Parties.SelectMany(p => p.Documents)).FirstOrDefault(d => d.Id == id);
    return doc == null ? Results.NotFound()
        : Results.Text($"{doc.Title}\nDocument {doc.Id} ({doc.Type}), created {doc.Created:yyyy-MM-dd}, file {doc.OwnerId}.\n");
});
app.MapGet("/files/material/{name}", (string name) =>
{
    var material = store.Tenant.Materials.FirstOrDefault(m => m[0] == name);
    return material == null ? Results.NotFound() : Results.Text($"{material[1]}\n{material[2]}\n");
});
Services.Map(app, store);
app.MapGet("/files/logo", () => Results.Bytes(Convert.FromBase64String(store.Tenant.Logo), "image/png"));

Console.WriteLine($"BelvoVioServer (stand-in) for tenant {store.Tenant.Id}: {store.Users.Count} users, {store.Parties.Count} parties, " +
    $"{store.Matters.Count} matters, {store.Timeslips.Count} timeslips");
app.Run();

public partial class Program
{
    public static readonly JsonSerializerOptions Json = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
}
