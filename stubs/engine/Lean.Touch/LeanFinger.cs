// Stand-in for Lean.Touch.LeanFinger (touch plug-in not available here): a finger on a touch screen.
namespace Lean.Touch {
    /// <summary>
    /// A finger touching the screen; only the host's pinch makes them.
    /// </summary>
    public class LeanFinger {
    }
}
