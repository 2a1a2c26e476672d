/*
 * Carries one HttpWebRequest through its asynchronous steps and exposes the outcome as properties
 * that a caller polls from a coroutine or another thread. The caller begins the request stream
 * with RequestStreamCallback as the callback and registers TimeoutCallback on it.
 * RequestStreamCallback writes _data, begins the response and registers TimeoutCallback again with
 * _responseTimeout. ResponseCallback stores the body and status and then sets IsDone, the flag
 * that callers wait on, while _isTimeout is the state shared between the thread-pool timeout and
 * the response callback.
 */
using System;
using System.Net;
using System.Threading;
using System.IO;
using System.ComponentModel;
using UnityEngine;

public class AsyncHttpRequest 
{

	private string _data;
	private int _responseTimeout;
	private bool _isTimeout;

	public string JSONPayload = string.Empty;

	[DefaultValue(false)] public bool IsDone { get; private set; }
	[DefaultValue(false)] public bool IsSuccessful { get; private set; }

	public HttpStatusCode Code { get; private set; }

	public AsyncHttpRequest(string data, int timeout = 5000)
	{
		_data = data;
		_responseTimeout = timeout;
	}
    
	public void ResponseCallback(IAsyncResult asynchronousResult)
	{
		HttpWebRequest request = (HttpWebRequest) asynchronousResult.AsyncState;

		// TimeoutCallback aborts the request but never sets IsDone, so this branch finishes the
		// request when the aborted operation calls back.
		if (_isTimeout)
		{
			request.Abort();
			IsSuccessful = false;
			IsDone = true;
			return;
		}

		try
		{
			HttpWebResponse webResponse = (HttpWebResponse) request.EndGetResponse(asynchronousResult);
			
			try
			{
				var  receiveStream = webResponse.GetResponseStream();
				var readStream = new StreamReader(receiveStream);
				JSONPayload = readStream.ReadToEnd();
			}
			catch
			{
				JSONPayload = string.Empty;
			}

			Code = webResponse.StatusCode;
		}
		catch (WebException e) when (e.Response is HttpWebResponse errorResponse)
		{
			Code = errorResponse.StatusCode;
		}
		catch
		{
			Code = HttpStatusCode.InternalServerError;
			IsSuccessful = false;
			IsDone = true;
			return;
		}

		IsSuccessful = true;
		IsDone = true;
	}
	
	public void RequestStreamCallback(IAsyncResult asynchronousResult)
	{
		HttpWebRequest request = (HttpWebRequest) asynchronousResult.AsyncState;

		try
		{
			StreamWriter streamWriter = new StreamWriter(request.EndGetRequestStream(asynchronousResult));
			streamWriter.Write(_data);
			streamWriter.Flush();
			streamWriter.Close();
		}
		catch(Exception)
		{
			IsSuccessful = false;
			IsDone = true;
			request.Abort();
			return;
		}

		IAsyncResult result = request.BeginGetResponse(ResponseCallback, request);
		ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, TimeoutCallback, request, _responseTimeout, true);
	}
    
	public void TimeoutCallback(object state, bool timedOut)
	{
		if (!timedOut) return;

		HttpWebRequest request = state as HttpWebRequest;
		if (request == null) return;

		_isTimeout = true;
		IsSuccessful = false;
		request.Abort();
	}
}
