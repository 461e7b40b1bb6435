// Stand-in for Lean.Touch.LeanFinger (touch plug-in not available here): a finger on a touch screen.
namespace Lean.Touch {
    /// <summary>
    /// A finger touching the screen. There is no touch device here, so none is ever made.
    /// </summary>
    public class LeanFinger {
    }
}
