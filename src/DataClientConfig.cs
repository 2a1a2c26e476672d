/// <summary>
/// Holds the API settings: the base route comes from DATA_CLIENT_BASE_ROUTE when it is set, and
/// otherwise from the fallback URL.
/// </summary>
public class DataClientConfig
{
    public static readonly string BaseRoute = System.Environment.GetEnvironmentVariable("DATA_CLIENT_BASE_ROUTE") ?? "https://game-api.example/api";
    public const string GameId = "YOUR_GAME_ID";
    public const string AnonymousUserAuthorization = "YOUR_ANONYMOUS_USER_AUTHORIZATION";
}
