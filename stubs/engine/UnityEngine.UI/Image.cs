// Stand-in for UnityEngine.UI.Image (engine not available here): sprite and fill amount of a UI image.
namespace UnityEngine.UI {
    /// <summary>
    /// A UI image: its sprite and how much of it is filled (0 to 1, used by the progress bars).
    /// </summary>
    public class Image : MaskableGraphic {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
