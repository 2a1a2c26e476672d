// Analytics: the anonymous connection, the traces, login and profile updates, against the stand-in server.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the analytics client against a local test server whose requests and traces land in the
/// shared Log. Done polls a request until it finishes, and Connect pumps engine frames until the
/// NSTrace validator stops waiting. The tests then check anonymous connection, traces, login and
/// profile updates, the refusals, and behaviour with no session or no server.
/// </summary>
public class AnalyticsTests : GameTest
{
    /// <summary>
    /// Shared update payload; only the first name is set, and the same payload serves both the
    /// allowed and the refused updates.
    /// </summary>
    static readonly DataClientUsers.JSONPutUsersIdRequestAndResponse Profile = new DataClientUsers.JSONPutUsersIdRequestAndResponse { firstName = "Ada" };

    static AsyncHttpRequest Done(AsyncHttpRequest request)
    {
        // Polls at most 1000 times at 10 ms, about ten seconds, and returns the request even if it
        // is still unfinished, leaving the failure to the assertions.
        for (int i = 0; i < 1000 && !request.IsDone; i++) Thread.Sleep(10);
        return request;
    }

    static bool Connect()
    {
        bool connected = false;
        EventHandler handler = (sender, e) => connected = true;
        // The event is static, so the handler is removed again after the wait; otherwise it would
        // outlive this test and write into a finished test's local.
        DataClientSessionValidator.OnConnectionDone += handler;
        var validator = Find<DataClientSessionValidator>("NSTrace");
        // Host.Frame advances the engine so the validator can progress, while the sleep gives the
        // HTTP work time to complete.
        for (int i = 0; i < 1000 && validator.IsWaitingForConnection; i++) { Host.Frame(); Thread.Sleep(10); }
        DataClientSessionValidator.OnConnectionDone -= handler;
        return connected;
    }

    static DataClientUsers.JSONPostUsersAnonymousResponse NewUser(string password)
    {
        // A separate users client creates the user outside DataClient's own session, returning the
        // username and _id used below.
        var users = new DataClientUsers(ServerUrl + "/api");
        return users.ProcessPostUsersAnonymousResponse(Done(users.PostUsersAnonymous(DataClientConfig.GameId, password)));
    }

    [Fact]
    public void ConnectsAnonymouslyAndPostsTheTracesInOrder()
    {
        Assert.True(Connect());
        Assert.True(DataClient.Instance().IsSessionActive());
        // The "N" format gives a GUID without dashes, so only this test's trace lines match, even
        // though the Log is shared.
        string tag = Guid.NewGuid().ToString("N");
        Run($"call NSTrace NSTrace.PauseStart {tag}", $"call NSTrace NSTrace.SessionProgression {tag}", $"call NSTrace NSTrace.PauseEnd {tag}", $"call NSTrace NSTrace.ExitGame {tag}");
        // Keeps log lines that start with "trace " and contain the tag, and takes each line's
        // fifth space-separated word as the trace name.
        string[] Traces() => Log.Split('\n').Where(line => line.StartsWith("trace ") && line.Contains(tag)).Select(line => line.Split(' ')[4]).ToArray();
        for (int i = 0; i < 1000 && Traces().Length < 4; i++) Thread.Sleep(10);
        // The ExitGame call is expected to be recorded as "Quit", and the order must match the
        // order of the calls.
        Assert.Equal(new[] { "PauseStart", "SessionProgression", "PauseEnd", "Quit" }, Traces());
    }

    [Fact]
    public void LogsInWithUserAndPasswordAndUpdatesTheOwnProfile()
    {
        Connect();
        var user = NewUser("secret");
        Assert.True(DataClient.Instance().IsLoginValid(Done(DataClient.Instance().Login(user.username, "secret"))));
        Assert.True(DataClient.Instance().IsUserUpdateSuccessful(Done(DataClient.Instance().UpdateUser(Profile))));
        Assert.Contains($"PUT /api/users/{user._id} 200", Log);
    }

    [Fact]
    public void RefusesAWrongPasswordAnUnknownTokenAndAnotherUsersUpdate()
    {
        Connect();
        var client = DataClient.Instance();
        var user = NewUser("secret");
        Assert.False(client.IsLoginValid(Done(client.Login(user.username, "wrong"))));
        Assert.Contains("DataClient - Unauthorized login", Log);
        // A wrong password must leave the existing session active.
        Assert.True(client.IsSessionActive());
        // A direct PUT with the token "unknown" is expected to be rejected as unauthorized.
        Assert.False(client.IsUserUpdateSuccessful(Done(new DataClientUsers(ServerUrl + "/api").PutUsersId(user._id, "unknown", Profile))));
        Assert.Contains("DataClient - Unauthorized user update", Log);
        Assert.True(client.IsAnonymousUserCreated(Done(client.CreateAnonymousUser())));
        // Once a fresh anonymous user has been created, the same update is expected to be refused
        // as forbidden rather than unauthorized.
        Assert.False(client.IsUserUpdateSuccessful(Done(client.UpdateUser(Profile))));
        Assert.Contains("DataClient - Forbidden user update", Log);
    }

    [Fact]
    public void FailsWithoutASessionOrAServer()
    {
        // The nonpublic constructor bypasses Instance, giving a client that has never connected,
        // so no session exists.
        var client = (DataClient)Activator.CreateInstance(typeof(DataClient), true);
        Assert.Throws<UnauthorizedException>(() => client.UpdateUser(Profile));
        Assert.Throws<UnauthorizedException>(() => client.PostTrace(new CompletableTrace(CompletableTrace.Action.Initialization, "SessionStart", "")));
        Assert.Throws<AnonymousUserNotCreatedException>(() => client.AnonymousLogin());
        // Loopback port 1 is used as an address where no server is expected to answer, so the
        // request finishes unsuccessfully.
        var noServer = Done(new DataClientSessions("http://127.0.0.1:1/api").PostSessions("user", "secret", DataClientConfig.GameId));
        Assert.False(noServer.IsSuccessful);
        Assert.False(client.IsLoginValid(noServer));
        Assert.False(client.IsAnonymousUserCreated(Done(new DataClientUsers("http://127.0.0.1:1/api").PostUsersAnonymous(DataClientConfig.GameId, "secret"))));
        Assert.False(client.IsSessionActive());
    }
}
