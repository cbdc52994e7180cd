/*
 * Drives one virtual input axis from on-screen forward and backward buttons found among this
 * object's children, with an optional sprint button that also feeds the axis. On enable it picks
 * the buttons, replaces any axis already registered under axisName with a new one, shows only the
 * buttons the chosen option allows and hooks their pointer events. Presses write 1 or -1 into the
 * axis and releases write 0 or -1. Each frame the current axis value is copied into a public
 * field.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class AdditionalControls : MonoBehaviour
{
    private ControlsButton forwardButton;
    private ControlsButton backwardButton;
    public ControlsButton sprintButton;

    public enum ControlsOption
    {
        Both,
        OnlyForward,
        OnlyBackward
    }

    public ControlsOption controlsToUse;

    public string axisName = "Forward";

    public float axisValue;

    private bool m_UseForward;

    private bool m_UseBackward;

    private CrossPlatformInputManager.VirtualAxis m_ForwardVirtualAxis;

    // Use this for initialization
    private void OnEnable()
    {
        var buttons = GetComponentsInChildren<ControlsButton>();
        // First throws if no child button has forward set, and the next line likewise if every
        // child button has it set.
        forwardButton = buttons.First(o => o.forward);
        backwardButton = buttons.First(o => !o.forward);

        CreateVirtualAxis();
    }

    private void UpdateVirtualAxis(float value)
    {
        if (m_ForwardVirtualAxis != null)
        {
            CrossPlatformInputManager.SetAxis(m_ForwardVirtualAxis.name, value);
        }
    }

    private void CreateVirtualAxis()
    {
        // Both enables the two buttons, while OnlyForward or OnlyBackward enables one; for
        // example, OnlyBackward gives m_UseForward false and m_UseBackward true.
        m_UseForward = controlsToUse == ControlsOption.Both || controlsToUse == ControlsOption.OnlyForward;
        m_UseBackward = controlsToUse == ControlsOption.Both || controlsToUse == ControlsOption.OnlyBackward;
        
        // An axis of the same name is unregistered first, so the new registration does not collide
        // with it.
        if (CrossPlatformInputManager.AxisExists(axisName))
        {
            CrossPlatformInputManager.UnRegisterVirtualAxis(axisName);
        }

        if (m_ForwardVirtualAxis != null)
        {
            m_ForwardVirtualAxis.Remove();
        }
        m_ForwardVirtualAxis = new CrossPlatformInputManager.VirtualAxis(axisName, true);
        CrossPlatformInputManager.RegisterVirtualAxis(m_ForwardVirtualAxis);

        forwardButton.gameObject.SetActive(m_UseForward);
        backwardButton.gameObject.SetActive(m_UseBackward);

        if (m_UseForward)
        {
            forwardButton.PointerDown += CheckButton;
            forwardButton.PointerEnter += CheckButton;
            forwardButton.PointerExit += UncheckButton;
            forwardButton.PointerUp += UncheckButton;
            // The sprint button gets only down and up handlers, and only when forward input is in
            // use, so moving the pointer off it does not release the axis.
            if (sprintButton)
            {
                sprintButton.PointerDown += CheckButton;
                sprintButton.PointerUp += UncheckButton;
            }
        }

        if (m_UseBackward)
        {
            backwardButton.PointerDown += CheckButton;
            backwardButton.PointerEnter += CheckButton;
            backwardButton.PointerExit += UncheckButton;
            backwardButton.PointerUp += UncheckButton;
        }
    }

    private void OnDisable()
    {
        // Clearing the reference makes UpdateVirtualAxis do nothing until OnEnable registers a new
        // axis.
        m_ForwardVirtualAxis.Remove();
        CrossPlatformInputManager.UnRegisterVirtualAxis(axisName);
        m_ForwardVirtualAxis = null;
    }

    /// <summary>
    /// Releasing forward while the backward button is active sets -1, and every other release sets
    /// 0. With Both selected, lifting forward gives -1 and lifting backward gives 0.
    /// </summary>
    private void UncheckButton(PointerEventData data, ControlsButton button)
    {
        bool uncheckFromOpposite = button.forward && backwardButton.active;
        bool uncheckFromSelf = (!button.forward) && forwardButton.active;

        if (uncheckFromOpposite || uncheckFromSelf)
        {
            UpdateVirtualAxis(button.forward ? -1 : 0);
            return;
        }
        UpdateVirtualAxis(0);
    }

    private void CheckButton(PointerEventData data, ControlsButton button)
    {
        UpdateVirtualAxis(button.forward ? 1 : -1);
        return;
    }

    private void Update()
    {
        // The value is read back through the manager, so it shows whatever was last set on the
        // axis.
        axisValue = CrossPlatformInputManager.GetAxis(axisName);
    }
}
