/*
 * Designer-editable asset holding camera speed and inertia per zoom level, and whether gamepad
 * input wins over the mouse.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Gamepad Settings", menuName = "Settings/Gamepad Settings")]
public class GamepadSettings : ScriptableObject {
    public float ZoomOutMoveSpeed = 50f;
    public float ZoomOutInertia = 10f;
    public float ZoomInMoveSpeed = 10f;
    public float ZoomInInertia = 10f;

    [Space]
    public bool HasGamepadPriority = true;
}
