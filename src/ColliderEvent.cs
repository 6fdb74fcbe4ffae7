/*
 * Forwards Unity's 2D trigger enter, stay and exit messages to assignable callbacks, passing the
 * other collider's GameObject; a callback left null is skipped.
 */
using System;
using UnityEngine;

public class ColliderEvent : MonoBehaviour
{
    public Action<GameObject> onTriggerEnterEvent;
    public Action<GameObject> onTriggerStayEvent;
    public Action<GameObject> onTriggerExitEvent;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (onTriggerEnterEvent != null)
        {
            onTriggerEnterEvent(col.gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        // Unlike enter, stay and exit also skip a null collider.
        if (onTriggerStayEvent != null && col != null)
        {
            onTriggerStayEvent(col.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (onTriggerExitEvent != null && col != null)
        {
            onTriggerExitEvent(col.gameObject);
        }
    }
}
