/*
 * Reports each pointer down, up, enter and exit on a move button to its listener action and keeps
 * the held flag in step; each event sets the flag before the action runs, so listeners already see
 * the new value.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A move button: held while the pointer is down on it or enters it, released when it goes up or
/// leaves.
/// </summary>
public class ControlsButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public bool forward;

    /// <summary>
    /// Every pointer event overwrites this flag, so a pointer merely entering the button marks it
    /// held even if no press is down.
    /// </summary>
    [HideInInspector]
    public bool active;

    public Action<PointerEventData, ControlsButton> PointerDown;
    public Action<PointerEventData, ControlsButton> PointerUp;
    public Action<PointerEventData, ControlsButton> PointerEnter;
    public Action<PointerEventData, ControlsButton> PointerExit;

    public void OnPointerDown(PointerEventData eventData)
    {
        Raise(PointerDown, eventData, true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Raise(PointerUp, eventData, false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Raise(PointerEnter, eventData, true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Raise(PointerExit, eventData, false);
    }

    void Raise(Action<PointerEventData, ControlsButton> pointerAction, PointerEventData eventData, bool isActive)
    {
        active = isActive;
        // With no listener the flag still changes and nothing else happens.
        if (pointerAction != null)
        {
            pointerAction(eventData, this);
        }
    }
}
