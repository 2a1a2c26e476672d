/*
 * Keeps one shared client that builds session, anonymous-user and trace requests against the
 * backend and holds the session state those requests need. Each request method returns an
 * AsyncHttpRequest; once it has finished, the caller passes it to the matching Is... method, which
 * parses the response, stores the token, user id or username, and turns known failures into false.
 * The expected order is CreateAnonymousUser then IsAnonymousUserCreated, then AnonymousLogin then
 * IsLoginValid, after which PostTrace is allowed.
 */
using System;

public class DataClient {

	private const string BaseRoute = "https://analytics-dev.example/api";
	private const string GameId = "YOUR_GAME_ID";
	private const string AnonymousUserAuthorization = "YOUR_ANONYMOUS_USER_AUTHORIZATION";

	private static DataClient _instance = null;

	private DataClientSessions _dataClientSessions;
	private DataClientUsers _dataClientUsers;
	private DataClientTraces _dataClientTraces;

	/// <summary>
	/// An empty string means "not set": AnonymousLogin, PostTrace and IsSessionActive compare these
	/// fields with String.Empty, not null.
	/// </summary>
	private string _sessionToken = String.Empty;
	private string _userId = String.Empty;
	private string _userUsername = String.Empty;

	private DataClient(){
		
		_dataClientSessions = new DataClientSessions (DataClientConfig.BaseRoute);
		_dataClientUsers = new DataClientUsers (DataClientConfig.BaseRoute);
		_dataClientTraces = new DataClientTraces (DataClientConfig.BaseRoute);

	}

	/// <summary>
	/// Creates the single instance on first call; the private constructor makes this the only way
	/// to get one.
	/// </summary>
	public static DataClient Instance(){
		if (_instance == null) {
			_instance = new DataClient ();
		}

		return _instance;
	}

	public AsyncHttpRequest Login(string username, string password){

		return _dataClientSessions.PostSessions (username, password, DataClientConfig.GameId);

	}

	public AsyncHttpRequest CreateAnonymousUser(){

		return _dataClientUsers.PostUsersAnonymous (DataClientConfig.GameId, DataClientConfig.AnonymousUserAuthorization);

	}

	public AsyncHttpRequest AnonymousLogin(){

		// Only proceeds after IsAnonymousUserCreated stored a user whose id equals its username;
		// before that both are empty and the exception is thrown.
		if (_userId == _userUsername && _userId != string.Empty) {
			return _dataClientSessions.PostSessions (_userUsername, DataClientConfig.AnonymousUserAuthorization, DataClientConfig.GameId);
		} else {
			throw new AnonymousUserNotCreatedException ();
		}
	}

	public AsyncHttpRequest PostTrace(Trace trace){

		if (_userId != String.Empty && _sessionToken != String.Empty) {
			return _dataClientTraces.PostTraceRequest (_userId, _sessionToken, trace);
		} else {
			throw new UnauthorizedException ();
		}

	}

	public AsyncHttpRequest UpdateUser(DataClientUsers.JSONPutUsersIdRequestAndResponse user){

		if (_userId != String.Empty && _sessionToken != String.Empty) {
			return _dataClientUsers.PutUsersId (_userId, _sessionToken, user);
		} else {
			throw new UnauthorizedException ();
		}

	}

	public bool IsLoginValid(AsyncHttpRequest httpWebRequest){

		DataClientSessions.JSONPostSessionsResponse jsonPostSessionsResponse;

		try{
			jsonPostSessionsResponse = _dataClientSessions.ProcessPostSessionsResponse( httpWebRequest );
		} catch( UnauthorizedException e ){
			UnityEngine.Debug.Log("DataClient - Unauthorized login");
			return false;
		} catch( GenericWebException e ){
			return false;
		}

		// Session state changes only on success; a failed login returns false before these lines
		// and leaves any earlier token and id in place.
		_sessionToken = jsonPostSessionsResponse.token;
		_userId = jsonPostSessionsResponse.user._id;

		return true;
	}

	public bool IsAnonymousUserCreated(AsyncHttpRequest httpWebRequest){

		DataClientUsers.JSONPostUsersAnonymousResponse jsonPostUsersResponse;

		try{
			jsonPostUsersResponse = _dataClientUsers.ProcessPostUsersAnonymousResponse( httpWebRequest );
		} catch( UnauthorizedException e ){
			UnityEngine.Debug.Log("DataClient - Unauthorized anonymous user creation");
			return false;
		} catch( GenericWebException e ){
			return false;
		}

		_userId = jsonPostUsersResponse._id;
		_userUsername = jsonPostUsersResponse.username;

		return true;
	}

	public bool IsUserUpdateSuccessful(AsyncHttpRequest httpWebRequest){
		try{
			_dataClientUsers.ProcessPutUsersIdResponse (httpWebRequest);
		} catch( UnauthorizedException e ){
			UnityEngine.Debug.Log("DataClient - Unauthorized user update");
			return false;
		} catch( ForbiddenException e ){
			UnityEngine.Debug.Log("DataClient - Forbidden user update");
			return false;
		} catch( GenericWebException e ){
			return false;
		}

		return true;
	}

	/// <summary>
	/// Only UnauthorizedException becomes false here; other exceptions from processing reach the
	/// caller, which TrackerWrapper catches.
	/// </summary>
	public bool IsPostTraceSuccessful(AsyncHttpRequest httpWebRequest){
		try{
			_dataClientTraces.ProcessPostTraceResponse (httpWebRequest);
		} catch( UnauthorizedException e ){
			return false;
		}

		return true;
	}

	public bool IsSessionActive(){
		return _userId != String.Empty && _sessionToken != String.Empty;
	}

}
