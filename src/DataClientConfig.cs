public class DataClientConfig
{
    public const string BaseRoute = "https://game-api.example/api";
    public const string GameId = "YOUR_GAME_ID";
    public const string AnonymousUserAuthorization = "YOUR_ANONYMOUS_USER_AUTHORIZATION";
}
