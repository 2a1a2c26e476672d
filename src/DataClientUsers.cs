/*
 * Wraps two user endpoints: POST baseRoute/users/anonymous, which creates an anonymous user for a
 * game, and PUT baseRoute/users/{id}, which updates a user's profile using a Bearer session token.
 * Each Post or Put method starts an AsyncHttpRequest with a 10-second limit and returns it
 * unfinished. The matching Process method must run after IsDone, and it turns Code and JSONPayload
 * into a parsed object or an exception.
 */
using UnityEngine;
using System;
using System.Net;
using System.Threading;
using UnityEngine.Networking;

public class DataClientUsers
{
    string _postUsersAnonymousRoute;
	string _putUsersId;

	[Serializable] public class JSONPostUsersAnonymousRequest
	{
	    public string gameId;
	    public string authorization;
	}
	[Serializable] public class JSONPostUsersAnonymousResponse
	{
	    public string _id;
	    public string username;
	}
	/// <summary>
	/// This type serves both as the PUT body and as the parsed reply, so the same seven fields go
	/// out and come back.
	/// </summary>
	[Serializable] public class JSONPutUsersIdRequestAndResponse
	{
	    public string firstName;
	    public string lastName;
	    public string email;
	    public string phone;
	    public string company;
	    public string roleInCompany;
	    public string country;
	}

	public DataClientUsers(string baseRoute)
	{
		_postUsersAnonymousRoute = baseRoute + "/users/anonymous";
		// The route ends with a slash so PutUsersId can append the id; for example, user "42"
		// gives baseRoute/users/42.
		_putUsersId = baseRoute + "/users/";
	}

	public AsyncHttpRequest PostUsersAnonymous(string gameId, string authorization)
	{
	    var webRequest = (HttpWebRequest) WebRequest.Create(_postUsersAnonymousRoute);
	    // Sets the process-wide certificate callback before this request connects, as the sessions
	    // and traces clients do.
	    ServicePointManager.ServerCertificateValidationCallback = SSLErrorHandler.RemoteCertificateValidationCallback;
		webRequest.ContentType = "application/json";
		webRequest.Method = "POST";

		var requestJSON = new JSONPostUsersAnonymousRequest
		{
			gameId = gameId,
			authorization = authorization
		};

        var httpWebRequest = new AsyncHttpRequest(JsonUtility.ToJson(requestJSON), 10000);

        IAsyncResult result = webRequest.BeginGetRequestStream(httpWebRequest.RequestStreamCallback, webRequest);
        ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, httpWebRequest.TimeoutCallback, webRequest, 10000, true);

		return httpWebRequest;
	}

	public JSONPostUsersAnonymousResponse ProcessPostUsersAnonymousResponse(AsyncHttpRequest httpWebRequest)
	{
	    // Creation expects 201 Created. A 401 throws UnauthorizedException, and any other code
	    // throws GenericWebException.
	    if (httpWebRequest.Code == HttpStatusCode.Created){
	        JSONPostUsersAnonymousResponse response = JsonUtility.FromJson<JSONPostUsersAnonymousResponse>(httpWebRequest.JSONPayload);
	        return response;
	    }

	    if (httpWebRequest.Code == HttpStatusCode.Unauthorized){
	        throw new UnauthorizedException();
		}

		throw new GenericWebException(httpWebRequest.Code);
	}

	public AsyncHttpRequest PutUsersId(string userId, string sessionToken, JSONPutUsersIdRequestAndResponse user)
	{
	    var webRequest = (HttpWebRequest) WebRequest.Create(_putUsersId + userId);
	    ServicePointManager.ServerCertificateValidationCallback = SSLErrorHandler.RemoteCertificateValidationCallback;
	    webRequest.PreAuthenticate = true;
	    // The session token is sent as a Bearer header, and ProcessPutUsersIdResponse maps a 401
	    // or 403 reply to its own exception.
	    webRequest.Headers.Add("Authorization", "Bearer " + sessionToken);
		webRequest.ContentType = "application/json";
		webRequest.Method = "PUT";

        var httpWebRequest = new AsyncHttpRequest(JsonUtility.ToJson(user), 10000);

        IAsyncResult result = webRequest.BeginGetRequestStream(httpWebRequest.RequestStreamCallback, webRequest);
        ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, httpWebRequest.TimeoutCallback, webRequest, 10000, true);

		return httpWebRequest;
	}

	public JSONPutUsersIdRequestAndResponse ProcessPutUsersIdResponse(AsyncHttpRequest httpWebRequest)
	{
	    // Unlike creation, the update expects 200 OK. A 401 and a 403 have dedicated exceptions,
	    // and all other codes become GenericWebException.
	    if (httpWebRequest.Code == HttpStatusCode.OK){
	        JSONPutUsersIdRequestAndResponse response = JsonUtility.FromJson<JSONPutUsersIdRequestAndResponse>(httpWebRequest.JSONPayload);
	        return response;
	    }

	    if (httpWebRequest.Code == HttpStatusCode.Unauthorized){
	        throw new UnauthorizedException();
		}

		if (httpWebRequest.Code == HttpStatusCode.Forbidden){
		    throw new ForbiddenException();
		}

		throw new GenericWebException(httpWebRequest.Code);
	}

}
