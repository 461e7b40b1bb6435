// Stand-in for MagneticScrollView.MagneticScrollRect (scroll plug-in not available here): a scroll view that only keeps its viewport.
using UnityEngine;
using UnityEngine.EventSystems;

namespace MagneticScrollView {
    /// <summary>
    /// A snapping scroll view; here it only keeps its viewport.
    /// </summary>
    public class MagneticScrollRect : UIBehaviour {
        [SerializeField] private RectTransform m_Viewport;

        public RectTransform viewport {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }
    }
}
