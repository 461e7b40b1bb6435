/// <summary>
/// Player canvas hook for the pointer over the learn section.
/// </summary>
public interface ISelectableLearn {

    void ElementEnterLearn(bool enter);
}
