// Stand-in for Rewired.ReInput (input plug-in not available here): one player whose actions the host sets.
using UnityEngine;

namespace Rewired {
    /// <summary>
    /// Entry point of the input system. It is always ready and has a single player with one
    /// gamepad, whose actions the host drives with SetButton and SetAxis.
    /// </summary>
    public static class ReInput {
        /// <summary>Gives the players.</summary>
        public sealed class PlayerHelper {
            /// <summary>Every id gives the single player.</summary>
            public Player GetPlayer(int playerId) {
                return s_Player;
            }
        }

        /// <summary>Gives the input system's clock.</summary>
        public sealed class TimeHelper {
            public float unscaledTime {
                get { return Time.realtimeSinceStartup; }
            }
        }

        private static readonly Player s_Player = new Player();
        private static readonly PlayerHelper s_Players = new PlayerHelper();
        private static readonly TimeHelper s_Time = new TimeHelper();

        public static bool isReady {
            get { return true; }
        }

        public static PlayerHelper players {
            get { return s_Players; }
        }

        public static TimeHelper time {
            get { return s_Time; }
        }

        /// <summary>
        /// For the host: holds an action's button down or lets it go, from the next frame on.
        /// </summary>
        public static void SetButton(string action, bool down) {
            s_Player.SetButton(action, down);
        }

        /// <summary>
        /// For the host: sets an action's axis value, from the next frame on.
        /// </summary>
        public static void SetAxis(string action, float value) {
            s_Player.SetAxis(action, value);
        }

        /// <summary>
        /// Lets every button go and sets every axis back to 0; EngineHost.Reset calls it.
        /// </summary>
        internal static void Clear() {
            s_Player.Clear();
        }
    }
}
