// Stand-in for UnityEngine.UI.MaskableGraphic (engine not available here): base of Image and the text meshes.
namespace UnityEngine.UI {
    /// <summary>
    /// A Graphic that a mask could clip; there is no masking here.
    /// </summary>
    public abstract class MaskableGraphic : Graphic {
    }
}
