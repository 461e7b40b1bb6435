// Stand-in for TMPro.TextMeshProUGUI (text plug-in not available here): a text mesh on a UI canvas.
namespace TMPro {
    /// <summary>
    /// A text mesh drawn on a UI canvas.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text {
    }
}
