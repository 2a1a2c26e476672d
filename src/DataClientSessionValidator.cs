/*
 * When Start runs, this MonoBehaviour raises IsWaitingForConnection and starts a coroutine that
 * first creates an anonymous user and then logs in through DataClient. Each step polls IsDone once
 * per frame before DataClient validates the request. Any failure clears the flag and stops without
 * raising the event.
 */
using System;
using System.Collections;
using UnityEngine;

public class DataClientSessionValidator : MonoBehaviour
{
    public bool IsWaitingForConnection = false;
    /// <summary>
    /// The event is static, so listeners can subscribe before this component exists; it fires at
    /// most once per Start, and only after both steps succeed.
    /// </summary>
    public static event EventHandler OnConnectionDone;

    void Start()
    {
        WaitForConnection();
        StartCoroutine(Connect());
    }

    // The order DataClient's header gives: each request is awaited, then its Is... method checks it.
    private IEnumerator Connect()
    {
        AsyncHttpRequest request = DataClient.Instance().CreateAnonymousUser();
        while (!request.IsDone) yield return null;
        if (!DataClient.Instance().IsAnonymousUserCreated(request))
        {
            Debug.Log("DataClientSessionValidator - Anonymous user creation failed");
            IsWaitingForConnection = false;
            yield break;
        }

        request = DataClient.Instance().AnonymousLogin();
        while (!request.IsDone) yield return null;
        if (!DataClient.Instance().IsLoginValid(request))
        {
            Debug.Log("DataClientSessionValidator - Anonymous login failed");
            IsWaitingForConnection = false;
            yield break;
        }

        IsWaitingForConnection = false;
        OnConnectionDone?.Invoke(this, EventArgs.Empty);
    }

    public void WaitForConnection()
    {
        IsWaitingForConnection = true;
    }
}
