/*
 * Stand-in for the app's server, which can't be had here. RestService calls
 * POST {APP_URL}/api/{MethodName} with the method's arguments as a JSON array; every public
 * method of Api that takes Args answers one such name, over the data of seed.json, loaded at
 * start and kept in memory for the run. Methods marked [Open] answer without a token; all
 * others want "Authorization: Bearer" with a token from GetToken that has not expired (401).
 */
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using GALTETRO.Backend;

Backend.Build(args).Run();

namespace GALTETRO.Backend
{
    public static class Backend
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            PropertyNameCaseInsensitive = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
        };

        public static WebApplication Build(params string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var app = builder.Build();
            // seed.json, then each area's seed.*.json, as one object (rows of one list are joined).
            var seed = new JsonObject();
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "seed*.json").OrderBy(f => f.Length))
                foreach (var (name, value) in JsonNode.Parse(File.ReadAllText(file)).AsObject().ToList())
                    if (seed[name] is JsonArray rows && value is JsonArray more)
                        foreach (var row in more) rows.Add(row?.DeepClone());
                    else
                        seed[name] = value?.DeepClone();
            var api = new Api(seed.Deserialize<Data>(Json));
            foreach (var method in typeof(Api).GetMethods().Where(m => m.GetParameters() is [{ ParameterType: var type }] && type == typeof(Args)))
            {
                var open = method.IsDefined(typeof(OpenAttribute));
                app.MapPost("/api/" + method.Name, async (HttpRequest request) =>
                {
                    var body = await new StreamReader(request.Body).ReadToEndAsync();
                    var header = request.Headers.Authorization.ToString();
                    var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
                    var args = new Args(string.IsNullOrWhiteSpace(body) ? new JsonArray() : JsonNode.Parse(body).AsArray(), token);
                    lock (api)
                    {
                        if (!open && !api.IsValid(token))
                            return Results.Unauthorized();
                        var result = method.Invoke(api, new object[] { args });
                        return result as IResult ?? Results.Json(result, Json);
                    }
                });
            }
            return app;
        }
    }

    /// <summary>An endpoint that answers without a bearer token.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class OpenAttribute : Attribute { }

    /// <summary>The call's arguments, in the order of the IRestService method, and its bearer token.</summary>
    public class Args
    {
        readonly JsonArray items;

        public Args(JsonArray items, string token)
        {
            this.items = items;
            Token = token;
        }

        public string Token { get; }
        public string S(int i) => i < items.Count ? items[i]?.ToString() : null;
        public int I(int i) => int.TryParse(S(i), out var value) ? value : 0;
        public bool B(int i) => bool.TryParse(S(i), out var value) && value;
        public T Get<T>(int i) => i < items.Count && items[i] != null ? items[i].Deserialize<T>(Backend.Json) : default;
    }
}
