/*
 * Routes Unity's 2D trigger and collision callbacks on this object to per-item delegates. Trigger
 * handlers live in fields inherited from ColliderEvent, and collision handlers in the three
 * private fields here. Each setter replaces the previous handler instead of adding to it. Enabling
 * and disabling reach every Collider2D on the object, while IsTigger reads and writes only the
 * first one GetComponent finds.
 */
using System;
using UnityEngine;

/// <summary>
/// Relays the trigger and collision events of its collider to the item's handlers (one handler each; null
/// clears it). isCast false mutes it.
/// </summary>
public class SceneItemCollider : ColliderEvent
{
    public bool isCast = true;
    private Action<GameObject> onCollisionEnterEvent;
    private Action<GameObject> onCollisionStayEvent;
    private Action<GameObject> onCollisionExitEvent;

    public bool IsTigger
    {
        // The component is looked up on every access; with no Collider2D on the object this
        // throws.
        get { return Collider().isTrigger; }
        set { Collider().isTrigger = value; }
    }

    private Collider2D Collider()
    {
        return GetComponent<Collider2D>();
    }

    public void SetTriggerEnterEvent(Action<GameObject> action)
    {
        onTriggerEnterEvent = action;
    }

    public void SetTriggerStayEvent(Action<GameObject> action)
    {
        onTriggerStayEvent = action;
    }

    public void SetTriggerExitEvent(Action<GameObject> action)
    {
        onTriggerExitEvent = action;
    }

    public void SetCollisonEnterEvent(Action<GameObject> action)
    {
        onCollisionEnterEvent = action;
    }

    public void SetCollisonStayEvent(Action<GameObject> action)
    {
        onCollisionStayEvent = action;
    }

    public void SetCollisonExitEvent(Action<GameObject> action)
    {
        onCollisionExitEvent = action;
    }

    public void ActiveCollider()
    {
        // Covers all Collider2D components, not only the one IsTigger uses.
        foreach (Collider2D collider in GetComponents<Collider2D>())
        {
            collider.enabled = true;
        }
    }

    public void HideCollider()
    {
        foreach (Collider2D collider in GetComponents<Collider2D>())
        {
            collider.enabled = false;
        }
    }

    /// <summary>
    /// A callback is dropped when isCast is false, no handler is set or the other object is null.
    /// isCast is read at each event, so changing it mutes or unmutes from the next callback.
    /// </summary>
    private static void Relay(bool cast, Action<GameObject> action, GameObject other)
    {
        if (cast && action != null && other != null)
        {
            action(other);
        }
    }

    /// <summary>
    /// Unity finds these message methods by name, so being private does not stop the calls.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        Relay(isCast, onTriggerEnterEvent, col.gameObject);
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        Relay(isCast, onTriggerStayEvent, col.gameObject);
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        Relay(isCast, onTriggerExitEvent, col.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        Relay(isCast, onCollisionEnterEvent, col.gameObject);
    }

    private void OnCollisionStay2D(Collision2D col)
    {
        Relay(isCast, onCollisionStayEvent, col.gameObject);
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        Relay(isCast, onCollisionExitEvent, col.gameObject);
    }
}
