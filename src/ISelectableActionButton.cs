/// <summary>
/// World-space canvas hook for the pointer entering or leaving the repair/upgrade action button.
/// </summary>
public interface ISelectableActionButton {

    void ElementEnterButton(bool enter);
}
