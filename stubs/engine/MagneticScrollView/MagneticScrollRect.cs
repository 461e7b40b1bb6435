// Stand-in for MagneticScrollView.MagneticScrollRect (scroll plug-in not available here): a scroll view that keeps its viewport and pages through it.
using UnityEngine;
using UnityEngine.EventSystems;

namespace MagneticScrollView {
    /// <summary>
    /// A snapping scroll view; here it keeps its viewport and shows one page (a child of the
    /// viewport) at a time, turned with next and previous.
    /// </summary>
    public class MagneticScrollRect : UIBehaviour {
        [SerializeField] private RectTransform m_Viewport;

        public RectTransform viewport {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        /// <summary>Shows the page after the one shown (none after the last).</summary>
        public void NextPage() {
            Turn(1);
        }

        /// <summary>Shows the page before the one shown (none before the first).</summary>
        public void PreviousPage() {
            Turn(-1);
        }

        /// <summary>Hides the page shown and shows the one step pages away, when there is one.</summary>
        private void Turn(int step) {
            for (int i = 0; i < m_Viewport.childCount; i++) {
                if (m_Viewport.GetChild(i).gameObject.activeSelf) {
                    if (i + step >= 0 && i + step < m_Viewport.childCount) {
                        m_Viewport.GetChild(i).gameObject.SetActive(false);
                        m_Viewport.GetChild(i + step).gameObject.SetActive(true);
                    }
                    return;
                }
            }
        }
    }
}
