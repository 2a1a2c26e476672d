/*
 * Reacts when a 2D collider enters this object's trigger, checking whether it carries a Samurai or
 * a Dummy.
 */
using UnityEngine;

public class GreenZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        Samurai player = other.GetComponent<Samurai>();
        Dummy doll = other.GetComponent<Dummy>();

        if (player != null)
        {
        }

        if (doll != null)
        {
        }
    }
}
