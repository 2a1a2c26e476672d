/*
 * Posts one gameplay trace to baseRoute/traces and interprets the reply. PostTraceRequest
 * serializes the trace with its own JSONizeTrace, sends the session token as a Bearer header and
 * starts the send with a 5-second limit. ProcessPostTraceResponse, called once IsDone is set, maps
 * the status either to a parsed JSONPostTraceResponse or to an exception.
 */
using System;
using System.Net;
using System.Threading;
using UnityEngine.Networking;
using UnityEngine;

public class DataClientTraces
{
	private string _postTracesRoute;

	/// <summary>
	/// Shape of the stored trace record in the reply, with a nested copy of the four trace fields.
	/// </summary>
	[Serializable] public class JSONPostTraceResponse
	{
	    [Serializable] public class Trace
	    {
	        public string type;
	        public string action;
	        public string objectIdentifier;
	        public string value;
	    }
	    public string _id;
	    public string username;
	    public string userId;
	    public string gameName;
	    public string gameId;
	    public string timestamp;
	    public Trace trace;
	}

	public DataClientTraces(string baseRoute)
	{
		_postTracesRoute = baseRoute + "/traces";
	}

    public AsyncHttpRequest PostTraceRequest(string userId, string sessionToken, Trace trace)
	{
		var httpWebRequest = new AsyncHttpRequest(trace.JSONizeTrace(), 5000);
		var webRequest = (HttpWebRequest) WebRequest.Create(_postTracesRoute);
		ServicePointManager.ServerCertificateValidationCallback = SSLErrorHandler.RemoteCertificateValidationCallback;

        webRequest.PreAuthenticate = true;
	    webRequest.Headers.Add("Authorization", "Bearer " + sessionToken);
		webRequest.ContentType = "application/json";
		webRequest.Method = "POST";

	    IAsyncResult result = webRequest.BeginGetRequestStream(httpWebRequest.RequestStreamCallback, webRequest);
	    ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, httpWebRequest.TimeoutCallback, webRequest, 5000, true);


		return httpWebRequest;
	}

	public JSONPostTraceResponse ProcessPostTraceResponse(AsyncHttpRequest httpWebRequest)
	{
		// A 201 Created reply parses the body, and 401 and 403 each get their own exception. Every
		// other code, such as the 500 from a failed transport, becomes GenericWebException.
		if (httpWebRequest.Code == HttpStatusCode.Created){
		    JSONPostTraceResponse response = JsonUtility.FromJson<JSONPostTraceResponse>(httpWebRequest.JSONPayload);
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
