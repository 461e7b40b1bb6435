/// <summary>
/// World-space canvas hook for the pointer over the canvas itself and for gamepad focus.
/// </summary>
public interface ISelectableCanvas {

    void ElementEnterCanvas(bool enter);

    /// <summary>Selects the canvas' first button; returns whether a button got the selection.</summary>
    bool SetFocus();
}
