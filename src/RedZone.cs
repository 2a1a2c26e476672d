/*
 * Checks whether a collider entering this 2D trigger carries a Dummy or a Samurai component.
 */
using UnityEngine;

public class RedZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        var d = other.GetComponent<Dummy>();
        var s = other.GetComponent<Samurai>();
        
        if(d != null)
        {
        }

        if (s != null)
        {
        }
    }
}
