/*
 * Forwards drag events from a UI element to the ScrollRect above it, so a button inside a scroll
 * view does not stop the view from scrolling. Each drag handler first passes the event to that
 * ScrollRect, then calls an empty virtual hook that a subclass can override for its own reaction
 * to the drag.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class UIButtonItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    ScrollRect scrollrect;
    // Start is called before the first frame update
    void Start()
    {
        // Found once in Start and reused by every drag handler, so the element must sit under a
        // ScrollRect and Start must have run before the first drag.
        scrollrect = GetComponentInParent<ScrollRect>();
    }

    protected virtual void PointerDown()
    {
    }

    protected virtual void PointerUp()
    {
    }

    protected virtual void PointerExit()
    {
    }

    protected virtual void PointerEnter()
    {
    }


    protected virtual void PointerDrag()
    {
    }

    protected virtual void PointerBeginDrag()
    {
    }

    protected virtual void PointerEndDrag()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log("---------------");
      
        scrollrect.OnDrag(eventData);
        PointerDrag();
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        scrollrect.OnEndDrag(eventData);
        PointerEndDrag();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        scrollrect.OnBeginDrag(eventData);
        PointerBeginDrag();
    }
}
