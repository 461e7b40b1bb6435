/*
 * Shows a hover highlight and a hint for an element when the pointer enters it or it is selected
 * by keyboard or gamepad. Both are hidden on exit, on deselect and when the element is disabled.
 * The highlight is a DisableHooverOnStart child found in Awake and switched off at once, and
 * ShowHint acts only while the camera is zoomed in. With an empty objectHintLanguageKey only the
 * highlight changes, and the hint is left to a canvas. The instance ID sent with OnHintHover lets
 * HintPanel close only the hint this element opened.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HintHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    [Header("Leave empty if canvas handle hints")]
    [SerializeField] private string objectHintLanguageKey;
    
    public DisableHooverOnStart hoover;

    private void Awake()
    {
        // GetComponentInChildren also searches this object; without a match, hoover stays null and
        // every highlight step is skipped.
        hoover = GetComponentInChildren<DisableHooverOnStart>();
        if (hoover != null)
            hoover.SetActive(false);
    }

    private void OnDisable()
    {
        // Disabling the element also hides its highlight and any hint it raised.
        HideHint();
    }

    private void ShowHint()
    {
        if (GameCamera.Instance.IsZoomIn)
        {
            if (hoover != null)
                hoover.SetActive(true);
            
            // buttons and labels to show and change
            if (!string.IsNullOrEmpty(objectHintLanguageKey))
            {
                HintPanel.Instance.SetNewHintText(objectHintLanguageKey);
                ApplicationEvents.OnHintHover.Invoke(true, GetInstanceID());
            }
        }
    }

    /// <summary>
    /// Hiding ignores the zoom state, so a hint opened while zoomed in still closes after zooming
    /// out.
    /// </summary>
    private void HideHint()
    {
        if (hoover != null)
            hoover.SetActive(false);
        
        // buttons and labels to show and change
        if (!string.IsNullOrEmpty(objectHintLanguageKey))
            ApplicationEvents.OnHintHover.Invoke(false, GetInstanceID());
    }

    #region IPointerHandler, ISelectHandler, IDeselectHandler

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("pointer enter " + gameObject.name);
        ShowHint();
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        HideHint();
    }
    
    void ISelectHandler.OnSelect(BaseEventData eventData)
    {
        Debug.Log("select " + gameObject.name);
        ShowHint();
    }

    void IDeselectHandler.OnDeselect(BaseEventData eventData)
    {
        HideHint();
    }
    #endregion
}
