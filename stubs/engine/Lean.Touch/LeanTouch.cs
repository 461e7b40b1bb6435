// Stand-in for Lean.Touch.LeanTouch (touch plug-in not available here): raises the gesture event each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch {
    /// <summary>
    /// Raises OnGesture every frame with the fingers on the screen. There is no touch screen here:
    /// the list is empty except in the frame after the host's Pinch, which holds two fingers.
    /// </summary>
    public class LeanTouch : MonoBehaviour {
        public static event Action<List<LeanFinger>> OnGesture;

        /// <summary>The pinch scale of the two fingers of the host's pinch.</summary>
        internal static float PinchScale = 1f;

        private static bool s_Pinching;

        private readonly List<LeanFinger> m_Fingers = new List<LeanFinger>();

        /// <summary>
        /// For the host: two fingers pinch by scale (below 1 closer, above 1 apart) in the next
        /// frame run.
        /// </summary>
        public static void Pinch(float scale) {
            PinchScale = scale;
            s_Pinching = true;
        }

        private void Update() {
            m_Fingers.Clear();
            if (s_Pinching) {
                m_Fingers.Add(new LeanFinger());
                m_Fingers.Add(new LeanFinger());
                s_Pinching = false;
            }
            if (OnGesture != null) {
                OnGesture(m_Fingers);
            }
        }
    }
}
