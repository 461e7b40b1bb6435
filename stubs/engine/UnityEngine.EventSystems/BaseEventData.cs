// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData (engine not available here): the data passed to UI event handlers.
namespace UnityEngine.EventSystems {
    /// <summary>
    /// Data of a UI event: the event system that sent it.
    /// </summary>
    public class BaseEventData {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) {
            m_EventSystem = eventSystem;
        }
    }

    /// <summary>
    /// Data of a pointer event (enter, exit, click).
    /// </summary>
    public class PointerEventData : BaseEventData {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) {
        }
    }
}
