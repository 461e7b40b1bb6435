// Stand-in for Lean.Touch.LeanGesture (touch plug-in not available here): the pinch scale of a gesture.
using System.Collections.Generic;

namespace Lean.Touch {
    /// <summary>
    /// Gesture values computed from fingers.
    /// </summary>
    public static class LeanGesture {
        /// <summary>
        /// The pinch scale of the fingers since the last frame; 1 means no change. Only the host's
        /// pinch puts two fingers down; there is no mouse wheel to read.
        /// </summary>
        public static float GetPinchScale(List<LeanFinger> fingers, float wheelSensitivity = 0f) {
            return fingers.Count >= 2 ? LeanTouch.PinchScale : 1f;
        }
    }
}
