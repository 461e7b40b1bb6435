// Stand-in for UnityEngine.EventSystems.UIBehaviour (engine not available here): base of the UI components.
using UnityEngine;

namespace UnityEngine.EventSystems {
    /// <summary>
    /// Base class of the UI components.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour {
    }
}
