using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Reports the pointer entering and leaving a part of a world-space canvas to the canvas, found
/// in the parents: the canvas itself, its action button, or the work and learn sections of the
/// colonist popup.
/// </summary>
public class SelectableButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public enum Element {
        Canvas,
        ActionButton,
        Work,
        Learn
    }

    [SerializeField] Element element;

    public void OnPointerEnter(PointerEventData eventData) {
        Notify(true);
    }

    public void OnPointerExit(PointerEventData eventData) {
        Notify(false);
    }

    void Notify(bool enter) {
        switch (element) {
            case Element.Canvas:
                GetComponentInParent<ISelectableCanvas>().ElementEnterCanvas(enter);
                break;
            case Element.ActionButton:
                GetComponentInParent<ISelectableActionButton>().ElementEnterButton(enter);
                break;
            case Element.Work:
                GetComponentInParent<ISelectableWork>().ElementEnterWork(enter);
                break;
            case Element.Learn:
                GetComponentInParent<ISelectableLearn>().ElementEnterLearn(enter);
                break;
        }
    }
}
