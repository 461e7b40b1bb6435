// Stand-in for UnityEngine.EventSystems.BaseInputModule (engine not available here): base of the input modules.
namespace UnityEngine.EventSystems {
    /// <summary>
    /// Base class of the input modules that sit beside an EventSystem. The host delivers pointer
    /// events itself, so a module here does no work.
    /// </summary>
    public abstract class BaseInputModule : UIBehaviour {
    }
}
