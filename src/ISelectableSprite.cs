/// <summary>
/// World-space canvas hook for the pointer entering, leaving or clicking the object's sprite.
/// </summary>
public interface ISelectableSprite {

    void ElementEnterSprite(bool enter);

    void ElementClickSprite();
}
