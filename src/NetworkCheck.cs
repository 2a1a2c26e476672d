/*
 * Coroutine helpers: one reports through a callback whether a web request finished without error,
 * the other invokes a callback after a delay.
 */
using System;
using System.Collections;
using UnityEngine;

public class NetworkCheck : MonoBehaviour {

	private bool _isChecking = false;

	public NetworkCheck() {}

    IEnumerator CheckInternetConnection(Action<bool> action){
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null) {
            action (false);
        } else {
            action (true);
        }
    }

    IEnumerator Wait( float time, Action callback ){

        yield return new WaitForSeconds( time );

        callback ();
    }

}
