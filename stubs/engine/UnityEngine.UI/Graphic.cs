// Stand-in for UnityEngine.UI.Graphic (engine not available here): a UI element's color and material, drawn nowhere.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    /// <summary>
    /// Base of the drawable UI elements: keeps the tint color and the material.
    /// </summary>
    public abstract class Graphic : UIBehaviour {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public Color color {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public Material material {
            get { return m_Material; }
            set { m_Material = value; }
        }
    }
}
