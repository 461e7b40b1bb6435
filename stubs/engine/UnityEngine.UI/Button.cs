// Stand-in for UnityEngine.UI.Button (engine not available here): runs onClick when clicked.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    /// <summary>
    /// A clickable button: a pointer click invokes onClick when the button is interactable and
    /// active and enabled.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler {
        /// <summary>The event type of onClick.</summary>
        public class ButtonClickedEvent : UnityEvent {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick {
            get { return m_OnClick; }
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (interactable && isActiveAndEnabled) {
                m_OnClick.Invoke();
            }
        }
    }
}
