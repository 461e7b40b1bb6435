// Stand-in for Rewired.Integration.UnityUI.RewiredStandaloneInputModule (input plug-in not available here): the UI input module beside the EventSystem.
using UnityEngine;

namespace Rewired.Integration.UnityUI {
    /// <summary>
    /// The UI input module. It only keeps whether mouse input is allowed; the host delivers pointer
    /// events itself.
    /// </summary>
    public class RewiredStandaloneInputModule : RewiredPointerInputModule {
        [SerializeField] private bool m_allowMouseInput = true;

        public bool allowMouseInput {
            get { return m_allowMouseInput; }
            set { m_allowMouseInput = value; }
        }
    }
}
