using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A hold button: down when pressed, click every frame while held (from the press on), up when released. Clicks go
/// out in LateUpdate, and a release waits until the press has clicked once, so even a tap is seen for a frame.
/// </summary>
public class HUIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Image targetSprite;
    private readonly List<Action> onDown = new List<Action>();
    private readonly List<Action> onClick = new List<Action>();
    private readonly List<Action> onUp = new List<Action>();
    private bool pressed;
    private bool clicked;
    private bool released;

    private void Awake()
    {
        if (targetSprite == null)
        {
            targetSprite = GetComponent<Image>();
        }
    }

    public void AddOnDownListener(Action action)
    {
        onDown.Add(action);
    }

    public void AddOnClickListener(Action action)
    {
        onClick.Add(action);
    }

    public void AddOnUpListener(Action action)
    {
        onUp.Add(action);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
        clicked = false;
        released = false;
        onDown.ForEach(a => a());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        released = true;
    }

    private void LateUpdate()
    {
        if (!pressed)
        {
            return;
        }
        if (released && clicked)
        {
            pressed = false;
            onUp.ForEach(a => a());
            return;
        }
        clicked = true;
        onClick.ForEach(a => a());
    }

    private void OnDisable()
    {
        pressed = false;
    }
}
