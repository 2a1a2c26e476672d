/*
 * Stand-in for the game's analytics backend, not the real service: it keeps users, sessions,
 * profiles and traces in memory and answers the four routes the game's DataClient calls. It prints
 * one line for each request it answers and one for each trace it stores.
 */
using System.Collections.Concurrent;

namespace AnalyticsServer;

public static class Program
{
    record User(string _id, string username, string password);
    record AnonymousRequest(string gameId, string authorization);
    record SessionRequest(string username, string password, string game);
    record TraceRequest(string type, string action, string objectIdentifier, string value);
    record Session(User user, string game);
    record Profile(string firstName, string lastName, string email, string phone, string company, string roleInCompany, string country);

    public static void Main(string[] args)
    {
        Start(args).WaitForShutdown();
    }

    public static WebApplication Start(params string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        var app = builder.Build();

        var users = new ConcurrentDictionary<string, User>();
        var sessions = new ConcurrentDictionary<string, Session>();
        var profiles = new ConcurrentDictionary<string, Profile>();
        var traces = new ConcurrentDictionary<string, object>();

        Session FindSession(HttpContext context)
        {
            string header = context.Request.Headers.Authorization.ToString();
            string token = header.StartsWith("Bearer ") ? header.Substring("Bearer ".Length) : string.Empty;
            return sessions.TryGetValue(token, out var session) ? session : null;
        }

        app.Use(async (context, next) =>
        {
            await next();
            Console.WriteLine($"{context.Request.Method} {context.Request.Path} {context.Response.StatusCode}");
        });

        app.MapPost("/api/users/anonymous", (AnonymousRequest request) =>
        {
            if (string.IsNullOrEmpty(request.authorization))
                return Results.Unauthorized();
            string id = Guid.NewGuid().ToString("N");
            users[id] = new User(id, id, request.authorization);
            return Results.Json(new { _id = id, username = id }, statusCode: 201);
        });

        app.MapPost("/api/sessions", (SessionRequest request) =>
        {
            var user = users.Values.FirstOrDefault(u => u.username == request.username && u.password == request.password);
            if (user == null)
                return Results.Unauthorized();
            string token = Guid.NewGuid().ToString("N");
            sessions[token] = new Session(user, request.game);
            return Results.Json(new { user = new { user._id, user.username }, token }, statusCode: 201);
        });

        app.MapPost("/api/traces", (TraceRequest request, HttpContext context) =>
        {
            var session = FindSession(context);
            if (session == null)
                return Results.Unauthorized();
            var stored = new
            {
                _id = Guid.NewGuid().ToString("N"),
                username = session.user.username,
                userId = session.user._id,
                gameName = session.game,
                gameId = session.game,
                timestamp = DateTime.UtcNow.ToString("o"),
                trace = request
            };
            traces[stored._id] = stored;
            Console.WriteLine($"trace {stored.username} {request.type} {request.action} {request.objectIdentifier} {request.value}");
            return Results.Json(stored, statusCode: 201);
        });

        app.MapPut("/api/users/{id}", (string id, Profile profile, HttpContext context) =>
        {
            var session = FindSession(context);
            if (session == null)
                return Results.Unauthorized();
            if (session.user._id != id)
                return Results.StatusCode(403);
            profiles[id] = profile;
            return Results.Json(profile, statusCode: 200);
        });

        app.Start();
        return app;
    }
}
