// Stand-in for UnityEngine.EventSystems.EventSystem (engine not available here): the current selection and its select/deselect callbacks.
using System;

namespace UnityEngine.EventSystems {
    /// <summary>
    /// Keeps the selected UI object. The last enabled EventSystem is the current one. Selecting an
    /// object calls IDeselectHandler on the components of the old selection and ISelectHandler on
    /// those of the new one (enabled components of that object only, as the engine does).
    /// </summary>
    public class EventSystem : UIBehaviour {
        private static EventSystem s_Current;

        private GameObject m_CurrentSelected;
        private bool m_Selecting;

        public static EventSystem current {
            get { return s_Current; }
        }

        /// <summary>True while a selection change is being sent to the handlers.</summary>
        public bool alreadySelecting {
            get { return m_Selecting; }
        }

        /// <summary>The input module on this EventSystem's object.</summary>
        public BaseInputModule currentInputModule {
            get { return GetComponent<BaseInputModule>(); }
        }

        private void OnEnable() {
            s_Current = this;
        }

        private void OnDisable() {
            if (s_Current == this) {
                s_Current = null;
            }
        }

        public void SetSelectedGameObject(GameObject selected) {
            if (m_Selecting) {
                Debug.LogWarning("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (selected == m_CurrentSelected) {
                return;
            }

            m_Selecting = true;
            try {
                BaseEventData eventData = new BaseEventData(this);
                GameObject previous = m_CurrentSelected;
                if (previous != null) {
                    Send<IDeselectHandler>(previous, handler => handler.OnDeselect(eventData));
                }
                m_CurrentSelected = selected;
                if (selected != null) {
                    Send<ISelectHandler>(selected, handler => handler.OnSelect(eventData));
                }
            } finally {
                m_Selecting = false;
            }
        }

        private static void Send<T>(GameObject target, Action<T> call) {
            foreach (T handler in target.GetComponentsInChildren<T>()) {
                Component component = handler as Component;
                Behaviour behaviour = component as Behaviour;
                if (component.gameObject == target && (behaviour == null || behaviour.isActiveAndEnabled)) {
                    call(handler);
                }
            }
        }
    }
}
