/*
 * Queues traces and posts them one at a time on a single background thread, so Track returns
 * without waiting on the network. A mutex guards both the queue and _isProcessingATrace: Track
 * starts a worker only when none is running and otherwise just enqueues. The worker dequeues a
 * trace, retries posting it until the response is accepted, then under the mutex either continues
 * or clears the flag and exits once the queue is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

public class TrackerWrapper {
	private static TrackerWrapper _instance = null;

	private static Queue<Trace> _tracesQueue;
	private static Mutex _mutex;
	private static bool _isProcessingATrace;
	private static bool _isSpinnerActive;

	public static event EventHandler OnRequestSuccess;

	private TrackerWrapper() {
		_tracesQueue = new Queue<Trace> ();
		_mutex = new Mutex ();
		_isProcessingATrace = false;
	}

	public static TrackerWrapper Instance() {
		if (_instance == null) {
			_instance = new TrackerWrapper ();
		}
		return _instance;
	}

	public void Track(Trace trace) {
		try{
			_mutex.WaitOne ();

			if (!_isProcessingATrace) {
				_isProcessingATrace = true;
				_tracesQueue.Enqueue (trace);

				UnityEngine.Debug.Log ("Starting new thread");
				Thread th = new Thread (AsyncTrack);
				th.Start ();
			} else {
				UnityEngine.Debug.Log ("Enqueuing trace");
				_tracesQueue.Enqueue (trace);
			}
		} finally {
			UnityEngine.Debug.Log ("Releasing mutex");
			_mutex.ReleaseMutex ();
		}
	}

	private static void AsyncTrack(){
		UnityEngine.Debug.Log ("Thread started...");

		Trace currentTrace;
		AsyncHttpRequest www = new AsyncHttpRequest(String.Empty, 5000);
		bool logged = false;
		while (true) {
			currentTrace = GetNextTrace ();
			logged = false;
			while( !logged ) {
				if (!DataClient.Instance ().IsSessionActive ()) {
				} else {

					www = ExecuteTraceRequest (www, currentTrace);
					if (www.IsSuccessful) {
						try{
							logged = DataClient.Instance ().IsPostTraceSuccessful (www);
						} catch (Exception e){
							logged = false;
						}

					}
				}


			}
			// The empty check and the flag reset share Track's lock, so a trace enqueued just
			// before this check is still taken by this thread, and one enqueued afterwards starts
			// a new thread.
			try{
				_mutex.WaitOne ();

				if (_tracesQueue.Count == 0) {
					UnityEngine.Debug.Log ("Quitting thread");
					_isProcessingATrace = false;
					break;
				}
			} finally {
				_mutex.ReleaseMutex ();
			}
		}

	}

	private static Trace GetNextTrace(){
		try{
			_mutex.WaitOne ();
				
			return _tracesQueue.Dequeue ();
		} finally {
			_mutex.ReleaseMutex ();
		}
	}

	private static AsyncHttpRequest ExecuteTraceRequest( AsyncHttpRequest www, Trace trace ){
		try{
			www = DataClient.Instance().PostTrace( trace );
		} catch (Exception e){
			return new AsyncHttpRequest(String.Empty);
		}

		while( !www.IsDone ){
		}

		return www;
	}
}
