using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A hold button: down when pressed, click every frame while held (from the press on), up when released.
/// </summary>
public class HUIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Image targetSprite;
    private readonly List<Action> onDown = new List<Action>();
    private readonly List<Action> onClick = new List<Action>();
    private readonly List<Action> onUp = new List<Action>();
    private bool pressed;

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
        onDown.ForEach(a => a());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
        onUp.ForEach(a => a());
    }

    private void Update()
    {
        if (pressed)
        {
            onClick.ForEach(a => a());
        }
    }

    private void OnDisable()
    {
        pressed = false;
    }
}
