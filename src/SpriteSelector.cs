using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Sits on the clickable sprite of a selectable object; the object's world-space canvas is its
/// child. The pointer entering, leaving or clicking the sprite goes to the canvas'
/// ISelectableSprite, and Select/UnSelect do the same for gamepad focus while tinting the sprite.
/// </summary>
public class SpriteSelector : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {

    [SerializeField] Color selectedColor = new Color(1f, 0.85f, 0.5f, 1f);

    ISelectableSprite m_Canvas;
    SpriteRenderer m_Renderer;
    Color m_NormalColor;

    /// <summary>
    /// The canvas starts hidden, so the search includes inactive children.
    /// </summary>
    ISelectableSprite Canvas {
        get {
            if (m_Canvas == null) {
                m_Canvas = GetComponentInChildren<ISelectableSprite>(true);
            }
            return m_Canvas;
        }
    }

    void Awake() {
        // Colonists are drawn by Spine, so the sprite renderer may be missing; then there is no tint.
        m_Renderer = GetComponent<SpriteRenderer>();
        if (m_Renderer != null) {
            m_NormalColor = m_Renderer.color;
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
        Canvas.ElementEnterSprite(true);
    }

    public void OnPointerExit(PointerEventData eventData) {
        Canvas.ElementEnterSprite(false);
    }

    public void OnPointerClick(PointerEventData eventData) {
        Canvas.ElementClickSprite();
    }

    /// <summary>
    /// Gamepad focus: highlights the sprite and opens the canvas as a hovering pointer would.
    /// </summary>
    public void Select() {
        SetTint(true);
        Canvas.ElementEnterSprite(true);
    }

    public void UnSelect() {
        SetTint(false);
        Canvas.ElementEnterSprite(false);
    }

    void SetTint(bool selected) {
        if (m_Renderer != null) {
            m_Renderer.color = selected ? selectedColor : m_NormalColor;
        }
    }
}
