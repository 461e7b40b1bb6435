// Stand-in for Spine.Unity.SkeletonAnimation (Spine runtime not available here): runs an AnimationState each frame.
using UnityEngine;

namespace Spine.Unity {
    /// <summary>
    /// Advances its AnimationState every frame by the frame's delta time times timeScale. The state
    /// exists from construction (not serialized: a clone gets its own), so other components can
    /// subscribe to it in their Awake.
    /// </summary>
    public class SkeletonAnimation : SkeletonRenderer {
        [System.NonSerialized] public AnimationState state = new AnimationState();
        public float timeScale = 1f;

        public AnimationState AnimationState {
            get { return state; }
        }

        private void Update() {
            state.Update(Time.deltaTime * timeScale);
            state.Apply(skeleton);
        }
    }
}
