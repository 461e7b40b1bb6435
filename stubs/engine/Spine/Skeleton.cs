// Stand-in for Spine.Skeleton (Spine runtime not available here): a flip flag, no bones, slots or skins.
namespace Spine {
    /// <summary>
    /// A skeleton without data: it only keeps the flip flag.
    /// </summary>
    public class Skeleton {
        public bool FlipX { get; set; }

        public void SetSkin(string skinName) {
            // No skin data: nothing to swap.
        }

        public void SetSlotsToSetupPose() {
            // No slots: nothing to reset.
        }
    }
}
