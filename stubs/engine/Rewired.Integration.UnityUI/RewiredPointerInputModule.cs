// Stand-in for Rewired.Integration.UnityUI.RewiredPointerInputModule (input plug-in not available here): base of the Rewired UI input module.
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI {
    /// <summary>
    /// Base of the input module that feeds Rewired input to the UI.
    /// </summary>
    public abstract class RewiredPointerInputModule : BaseInputModule {
    }
}
