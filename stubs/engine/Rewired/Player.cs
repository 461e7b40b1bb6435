// Stand-in for Rewired.Player (input plug-in not available here): the buttons and axes of one player's actions.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired {
    /// <summary>
    /// The actions of one player. A value set between frames counts from the next frame run:
    /// GetButtonDown is true during that frame, and GetAxisPrev gives the value before it.
    /// </summary>
    public class Player {
        /// <summary>The controllers of the player: the host's gamepad.</summary>
        public sealed class ControllerHelper {
            internal readonly List<Joystick> m_Joysticks = new List<Joystick>();

            public int joystickCount {
                get { return m_Joysticks.Count; }
            }

            public IList<Joystick> Joysticks {
                get { return m_Joysticks; }
            }
        }

        private class ButtonState {
            public bool down;
            public int downFrame = -1;
        }

        private class AxisState {
            public float value;
            public float previous;
            public int changeFrame = -1;
        }

        private readonly ControllerHelper m_Controllers = new ControllerHelper();
        private readonly Dictionary<string, ButtonState> m_Buttons = new Dictionary<string, ButtonState>();
        private readonly Dictionary<string, AxisState> m_Axes = new Dictionary<string, AxisState>();

        /// <summary>The frames from which the host's last button and axis changes count.</summary>
        internal int buttonChangeFrame = -1;
        internal int axisChangeFrame = -1;

        internal Player() {
            m_Controllers.m_Joysticks.Add(new Joystick { player = this });
        }

        public ControllerHelper controllers {
            get { return m_Controllers; }
        }

        public bool GetButton(string actionName) {
            ButtonState state;
            return m_Buttons.TryGetValue(actionName, out state) && state.down;
        }

        /// <summary>
        /// True during the first frame run after the button went down (even if the host has let it
        /// go again since).
        /// </summary>
        public bool GetButtonDown(string actionName) {
            ButtonState state;
            return m_Buttons.TryGetValue(actionName, out state) && state.downFrame == Time.frameCount;
        }

        public float GetAxis(string actionName) {
            AxisState state;
            return m_Axes.TryGetValue(actionName, out state) ? state.value : 0f;
        }

        /// <summary>
        /// The value of the previous frame.
        /// </summary>
        public float GetAxisPrev(string actionName) {
            AxisState state;
            if (!m_Axes.TryGetValue(actionName, out state)) {
                return 0f;
            }
            return state.changeFrame == Time.frameCount ? state.previous : state.value;
        }

        internal void SetButton(string action, bool down) {
            ButtonState state;
            if (!m_Buttons.TryGetValue(action, out state)) {
                state = new ButtonState();
                m_Buttons[action] = state;
            }
            if (down && !state.down) {
                state.downFrame = Time.frameCount + 1;
            }
            if (down != state.down) {
                buttonChangeFrame = Time.frameCount + 1;
            }
            state.down = down;
        }

        internal void SetAxis(string action, float value) {
            AxisState state;
            if (!m_Axes.TryGetValue(action, out state)) {
                state = new AxisState();
                m_Axes[action] = state;
            }
            // Several changes before the same frame keep the value the previous frame saw.
            if (state.changeFrame != Time.frameCount + 1) {
                state.previous = state.value;
                state.changeFrame = Time.frameCount + 1;
            }
            axisChangeFrame = Time.frameCount + 1;
            state.value = value;
        }

        internal void Clear() {
            m_Buttons.Clear();
            m_Axes.Clear();
            buttonChangeFrame = axisChangeFrame = -1;
        }
    }
}
