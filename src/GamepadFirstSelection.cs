/*
 * Selects its own GameObject in the EventSystem for gamepad navigation. This happens on enable
 * when m_AutoselectOnEnabled is set and gamepad input is active, and whenever
 * GamepadCursorController reports the gamepad activated, unless
 * m_AutoselectOnGamepadRegainControll is off. The event is subscribed only between OnEnable and
 * OnDisable, so disabled objects never take the selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GamepadFirstSelection : MonoBehaviour
{
    public bool m_AutoselectOnEnabled = false;
    public bool m_AutoselectOnGamepadRegainControll = true;
    Button m_OptionalButton;

    private void Awake()
    {
        // Null when this object has no Button; selection then goes only through the EventSystem.
        m_OptionalButton = GetComponent<Button>();
    }
    private void OnEnable()
    {
        GamepadCursorController.OnGamepadActivated += SelectOnGamepadRegain;
        if (m_AutoselectOnEnabled && GamepadCursorController.GamepadInput)
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
            if (m_OptionalButton != null)
            {
                // Also lets the Button apply its own selected state.
                m_OptionalButton.Select();
            }
        }
    }

    private void OnDisable()
    {
        GamepadCursorController.OnGamepadActivated -= SelectOnGamepadRegain;
    }

    private void SelectOnGamepadRegain()
    {
        if (!m_AutoselectOnGamepadRegainControll)
        {
            return;
        }
        // alreadySelecting is true only while another SetSelectedGameObject call is running. Only
        // the log message depends on it, and the selection is set either way.
        if (EventSystem.current.alreadySelecting)
        {
            Debug.Log("GamepadFirstSelection will change selection but there is already selected GameObject");
        }
        else
        {
            Debug.Log("Nothing is selected. GamepadFirstSelection is safe to set itself as selected GameObject");
        }
        EventSystem.current.SetSelectedGameObject(gameObject);
    }
}
