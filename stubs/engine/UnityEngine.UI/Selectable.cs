// Stand-in for UnityEngine.UI.Selectable (engine not available here): an interactable UI element that the EventSystem can select.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    /// <summary>
    /// A UI element that can be made non-interactable and selected through the current EventSystem.
    /// Its image is the Image on the same object.
    /// </summary>
    public class Selectable : UIBehaviour {
        [SerializeField] private bool m_Interactable = true;

        public Image image {
            get { return GetComponent<Image>(); }
        }

        public bool interactable {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public void Select() {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting) {
                return;
            }
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
