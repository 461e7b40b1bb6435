/*
 * Base for the world-space hover canvases. Subclasses set the three mouse flags and mouseTrigger.
 * HideCanvas clears those flags, moves the trigger back to z 0, stops coroutines and deactivates
 * the object, and then raises OnHide. SetFocus returns false unless a subclass overrides it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overworld Canvasses of containers and boxes. Needs to have a SelectableButton script attached
/// </summary>
public abstract class ASelectableCanvas : MonoBehaviour, ISelectableCanvas
{
    /// <summary>
    /// An empty delegate is assigned so OnHide can be invoked without a null check.
    /// </summary>
    public System.Action OnHide = delegate { };

    protected bool mouseOnCanvas;

    protected Transform mouseTrigger;

    protected bool mouseOnContainer;
    protected bool mouseOnActionButton;

    public abstract bool IsBroken { get; }

    public virtual void ElementEnterCanvas(bool enter)
    {
        mouseOnCanvas = enter;
    }

    public virtual void HideCanvas()
    {
        ApplicationEvents.OnHintHover.Invoke(false, this.GetInstanceID());
        mouseTrigger.localPosition = new Vector3(mouseTrigger.localPosition.x, mouseTrigger.localPosition.y, 0f);
        mouseOnContainer = false;
        mouseOnCanvas = false;
        mouseOnActionButton = false;
        StopAllCoroutines();
        this.gameObject.SetActive(false);
        OnHide();
    }

    public virtual bool SetFocus()
    {
        return false;
    }
}
