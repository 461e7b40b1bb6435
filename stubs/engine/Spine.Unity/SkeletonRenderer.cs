// Stand-in for Spine.Unity.SkeletonRenderer (Spine runtime not available here): holds the skeleton, draws nothing.
using UnityEngine;

namespace Spine.Unity {
    /// <summary>
    /// Holds a skeleton. The skeleton exists from construction, so other components can read it in
    /// their Awake whatever the order of the Awake calls. It is made at run time, not serialized, so
    /// a clone gets its own.
    /// </summary>
    public class SkeletonRenderer : MonoBehaviour {
        [System.NonSerialized] public Skeleton skeleton = new Skeleton();

        public Skeleton Skeleton {
            get { return skeleton; }
        }
    }
}
