using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Rewired;
using Rewired.Integration.UnityUI;

/// <summary>
/// This script toggles the visibility of the OS cursor and also toggles the
/// RewiredStandaloneInputModule's allowMouseInput property dynamically based on whether
/// the cursor was more recently moved or a joystick button or axis was pressed more recently.
/// </summary>
[DefaultExecutionOrder(-100)]
public class GamepadCursorController : MonoBehaviour {
    /// <summary>
    /// The session starts in mouse mode. These flags are static, so they carry over between scenes.
    /// </summary>
    static bool s_MouseInput = true;
    static bool s_GamepadInput = false;

    [SerializeField]
    private GamepadSettings Settings;

    public static Action OnMouseActivated = () => ApplicationEvents.OnMouseInputActivated();
    public static Action OnGamepadActivated = () => ApplicationEvents.OnGamepadInputActivated();

    public static bool MouseInput {
        get { return s_MouseInput; }
        private set { s_MouseInput = value; }
    }

    public static bool GamepadInput {
        get { return s_GamepadInput; }
        private set { s_GamepadInput = value; }
    }

    public bool HasGamepadPriority {
        get { return Settings.HasGamepadPriority; }
    }

    private Vector3 m_LastMousePosition = Vector3.zero;

    void Start() {
        m_LastMousePosition = Input.mousePosition;
    }

    void Update() {
        // Check to make sure Rewired has finished initializing to prevent errors
        if (!ReInput.isReady) return;

        // Check to see if a button or an axis on a Joystick have more recently been pressed
        // or if the mouse has more recently been moved
        CheckInputType();
    }

    void CheckInputType() {
        // Check if any monitored Joystick button or axis has been pressed recently
        bool joystickInput = false;
        for (int i = 0; i < GameManager.Input.controllers.joystickCount; i++) {
            var joystick = GameManager.Input.controllers.Joysticks[i];
            if (joystick.GetAnyButtonChanged()) {
                joystickInput = true;
                break;
            }

            // An axis counts as active only if it changed on this very frame of unscaled time.
            if (Mathf.Approximately(joystick.GetLastTimeAnyAxisChanged(), ReInput.time.unscaledTime)) {
                joystickInput = true;
                break;
            }
        }

        bool mouseInput = false;
        var mousePosition = Input.mousePosition;

        mouseInput |= Input.GetMouseButton(0);
        mouseInput |= Input.GetMouseButton(1);

        // Any cursor movement between frames counts as mouse activity, even when no button is
        // pressed.
        if (!mousePosition.Equals(m_LastMousePosition)) {
            mouseInput = true;
        }
        // The position is stored every frame so that the comparison only detects movement since
        // the previous frame.
        m_LastMousePosition = mousePosition;

        var isInputEvenState = joystickInput && mouseInput;
        if (isInputEvenState) {
            // When gamepad has priority we keep Joystick input and remove mouse input
            // Else we do the opposite
            if (HasGamepadPriority) {
                mouseInput = false;
            } else {
                joystickInput = false;
            }
        }

        // Mouse is checked first, so when priority does not resolve the conflict, mouse activity
        // wins. Each event fires only on a switch, not on every frame.
        if (mouseInput && !MouseInput) {
            // Mouse moved and mouse input isn't set
            // Enable mouse input
            SetMouseInputActive(true);
            OnMouseActivated();
        } else if (joystickInput && !GamepadInput) {
            // Joystick input and gamepad input isn't set
            // Enable gamepad input
            SetMouseInputActive(false);
            OnGamepadActivated();
        }
    }

    void SetMouseInputActive(bool setActive) {
        // Show the cursor so we can see it
        Cursor.visible = setActive;
        // Set the input module to allow mouse input
        var inputModule = (EventSystem.current.currentInputModule as RewiredStandaloneInputModule);
        if (inputModule != null) inputModule.allowMouseInput = setActive;

        MouseInput = setActive;
        GamepadInput = !setActive;
    }
}
