/*
 * Forwards this object's Unity trigger enter, exit and stay callbacks to public delegate fields.
 * Other scripts can then react to collisions on a child collider without adding their own trigger
 * script; PlatformController subscribes to TriggerExit this way.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour {
    public delegate void CollisionHandler(Collider other);

    public CollisionHandler TriggerEntered;
    public CollisionHandler TriggerExit;
    public CollisionHandler TriggerStay;

    private void OnTEnter(Collider other)
    {
        // A field with no subscribers is null, so the check turns an unhandled event into a no-op
        // instead of a null call.
        if (TriggerEntered != null)
        {
            TriggerEntered(other);
        }
    }

    private void OnTExit(Collider other)
    {
        if (TriggerExit != null)
        {
            TriggerExit(other);
        }
    }

    private void OnTStay(Collider other)
    {
        if (TriggerStay != null)
        {
            TriggerStay(other);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        OnTEnter(other);
    }
    private void OnTriggerExit(Collider other)
    {
        OnTExit(other);
    }
    private void OnTriggerStay(Collider other)
    {
        OnTStay(other);
    }
}
