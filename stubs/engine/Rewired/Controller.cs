// Stand-in for Rewired.Controller, ControllerWithAxes and Joystick (input plug-in not available here): the host's gamepad.
using UnityEngine;

namespace Rewired {
    /// <summary>
    /// An input device: the buttons the host sets on its player.
    /// </summary>
    public abstract class Controller {
        internal Player player;

        /// <summary>True during the first frame run after the host pressed or let go a button.</summary>
        public bool GetAnyButtonChanged() {
            return player.buttonChangeFrame == Time.frameCount;
        }
    }

    /// <summary>
    /// An input device with axes.
    /// </summary>
    public abstract class ControllerWithAxes : Controller {
        /// <summary>
        /// Unscaled time of the last axis change: now during the first frame run after the host
        /// set an axis, else -1.
        /// </summary>
        public float GetLastTimeAnyAxisChanged() {
            return player.axisChangeFrame == Time.frameCount ? ReInput.time.unscaledTime : -1f;
        }
    }

    /// <summary>
    /// The gamepad whose buttons and axes the host sets.
    /// </summary>
    public class Joystick : ControllerWithAxes {
    }
}
