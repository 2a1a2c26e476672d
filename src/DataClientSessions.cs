/*
 * Builds the POST to baseRoute/sessions that logs a user into a game, and turns the finished
 * request into a result. PostSessions starts the asynchronous send through AsyncHttpRequest with a
 * 10-second limit and returns at once. ProcessPostSessionsResponse must wait until IsDone, because
 * it reads Code and JSONPayload.
 */
using UnityEngine;
using System;
using System.Net;
using System.Threading;
using UnityEngine.Networking;


public class DataClientSessions
{
	private string _postSessionsRoute;

	[Serializable] public class JSONPostSessionsRequest
	{
	    public string username;
	    public string password;
	    public string game;
	}
	[Serializable] public class JSONPostSessionsResponse
	{
	    [Serializable] public class JSONUser
	    {
	        public string _id;
	        public string username;
	    }
	    public JSONUser user;
	    public string token;
	}

	public DataClientSessions(string baseRoute)
	{
		_postSessionsRoute = baseRoute + "/sessions";
	}

	public AsyncHttpRequest PostSessions(string username, string password, string gameId)
	{
	    var webRequest = (HttpWebRequest) WebRequest.Create(_postSessionsRoute);
	    // ServicePointManager is static, so each call replaces the certificate callback for every
	    // HttpWebRequest in the process.
	    ServicePointManager.ServerCertificateValidationCallback = SSLErrorHandler.RemoteCertificateValidationCallback;
		webRequest.ContentType = "application/json";
		webRequest.Method = "POST";

		var requestJSON = new JSONPostSessionsRequest
		{
			username = username,
			password = password,
			game = gameId
		};
		
        var httpWebRequest = new AsyncHttpRequest(JsonUtility.ToJson(requestJSON), 10000);
        
	    IAsyncResult result = webRequest.BeginGetRequestStream(httpWebRequest.RequestStreamCallback, webRequest);
	    ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, httpWebRequest.TimeoutCallback, webRequest, 10000, true);

	    return httpWebRequest;
	}

	public JSONPostSessionsResponse ProcessPostSessionsResponse(AsyncHttpRequest httpWebRequest)
	{
	    // Only 201 Created is parsed. A 401 throws UnauthorizedException, and any other code
	    // throws GenericWebException, including the 500 that AsyncHttpRequest records for
	    // transport failures.
	    if (httpWebRequest.Code == HttpStatusCode.Created){
	        JSONPostSessionsResponse response = JsonUtility.FromJson<JSONPostSessionsResponse>(httpWebRequest.JSONPayload);
	        return response;
	    }

	    if (httpWebRequest.Code == HttpStatusCode.Unauthorized){
	        throw new UnauthorizedException();
		}

		throw new GenericWebException(httpWebRequest.Code);
	}

}
