// Stand-in for Lean.Touch.LeanTouch (touch plug-in not available here): raises the gesture event each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch {
    /// <summary>
    /// Raises OnGesture every frame with the fingers on the screen; there is no touch device here,
    /// so the list is always empty.
    /// </summary>
    public class LeanTouch : MonoBehaviour {
        public static event Action<List<LeanFinger>> OnGesture;

        private readonly List<LeanFinger> m_Fingers = new List<LeanFinger>();

        private void Update() {
            if (OnGesture != null) {
                OnGesture(m_Fingers);
            }
        }
    }
}
