// Stand-in for the UnityEngine.EventSystems handler interfaces (engine not available here): pointer and selection callbacks.
namespace UnityEngine.EventSystems {
    /// <summary>Base of every UI event handler interface.</summary>
    public interface IEventSystemHandler {
    }

    /// <summary>Called when the pointer enters the object.</summary>
    public interface IPointerEnterHandler : IEventSystemHandler {
        void OnPointerEnter(PointerEventData eventData);
    }

    /// <summary>Called when the pointer leaves the object.</summary>
    public interface IPointerExitHandler : IEventSystemHandler {
        void OnPointerExit(PointerEventData eventData);
    }

    /// <summary>Called when the object is clicked.</summary>
    public interface IPointerClickHandler : IEventSystemHandler {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>Called when the object becomes the selected object.</summary>
    public interface ISelectHandler : IEventSystemHandler {
        void OnSelect(BaseEventData eventData);
    }

    /// <summary>Called when the object stops being the selected object.</summary>
    public interface IDeselectHandler : IEventSystemHandler {
        void OnDeselect(BaseEventData eventData);
    }
}
