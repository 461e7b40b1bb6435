// Stand-in for Rewired.Controller, ControllerWithAxes and Joystick (input plug-in not available here): a device; none is ever attached.
namespace Rewired {
    /// <summary>
    /// An input device.
    /// </summary>
    public abstract class Controller {
        public bool GetAnyButtonChanged() {
            return false;
        }
    }

    /// <summary>
    /// An input device with axes.
    /// </summary>
    public abstract class ControllerWithAxes : Controller {
        /// <summary>Unscaled time of the last axis change; a float as src compares it with one.</summary>
        public float GetLastTimeAnyAxisChanged() {
            return 0f;
        }
    }

    /// <summary>
    /// A joystick or gamepad. None is attached here.
    /// </summary>
    public class Joystick : ControllerWithAxes {
    }
}
