// Stand-in for TMPro.TMP_Text (text plug-in not available here): the string a text mesh shows.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
    /// <summary>
    /// Base of the text meshes: keeps the text to show.
    /// </summary>
    public abstract class TMP_Text : MaskableGraphic {
        [SerializeField] private string m_text = string.Empty;

        public string text {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
