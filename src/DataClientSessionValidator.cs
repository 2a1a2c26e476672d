using System;
using UnityEngine;

public class DataClientSessionValidator : MonoBehaviour
{
    public bool IsWaitingForConnection = false;
    public static event EventHandler OnConnectionDone;

    void Start()
    {
    }

    public void WaitForConnection()
    {
        IsWaitingForConnection = true;
    }
}
