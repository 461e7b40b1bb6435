/// <summary>
/// Player canvas hook for the pointer over the work section.
/// </summary>
public interface ISelectableWork {

    void ElementEnterWork(bool enter);
}
