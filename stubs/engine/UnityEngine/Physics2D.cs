// Stand-in for UnityEngine's 2D physics (engine not available here): box triggers by overlap of x/y rectangles, and bodies moved by their velocity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    /// <summary>Base of the 2D colliders.</summary>
    public class Collider2D : Behaviour {
        /// <summary>Kept for the host; every overlapping pair of boxes sends trigger messages.</summary>
        public bool isTrigger { get; set; }
    }

    /// <summary>A box (offset and size in local units) around the transform's position.</summary>
    public sealed class BoxCollider2D : Collider2D {
        public Vector2 offset { get; set; }

        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        /// <summary>The world box: center x, y and width, height.</summary>
        internal Rect WorldBox() {
            transform.GetWorld(out Vector3 p, out Vector3 s);
            return new Rect(p.x + offset.x * s.x, p.y + offset.y * s.y, System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y));
        }
    }

    /// <summary>Moves its transform by velocity each frame (slowed by drag) or to the MovePosition target.</summary>
    public sealed class Rigidbody2D : Component {
        private bool m_hasTarget;
        private Vector2 m_target;

        public Vector2 velocity { get; set; }

        public float drag { get; set; }

        public bool simulated { get; set; } = true;

        public Vector2 position {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>Moves the body to position at the next physics step.</summary>
        public void MovePosition(Vector2 position) {
            m_target = position;
            m_hasTarget = true;
        }

        internal override void EngineStep(float deltaTime) {
            if (!simulated) {
                return;
            }
            if (m_hasTarget) {
                m_hasTarget = false;
                position = m_target;
                return;
            }
            if (drag > 0f) {
                velocity = velocity * (1f / (1f + drag * deltaTime));
            }
            if (velocity.x != 0f || velocity.y != 0f) {
                position = position + velocity * deltaTime;
            }
        }
    }

    /// <summary>Tracks which box colliders touch and sends OnTriggerEnter2D / OnTriggerExit2D.</summary>
    internal static class Triggers {

        private static Dictionary<(int, int), (BoxCollider2D, BoxCollider2D)> s_touching = new Dictionary<(int, int), (BoxCollider2D, BoxCollider2D)>();

        internal static void Step(List<BoxCollider2D> colliders) {
            Dictionary<(int, int), (BoxCollider2D, BoxCollider2D)> now = new Dictionary<(int, int), (BoxCollider2D, BoxCollider2D)>();
            Rect[] boxes = colliders.Select(c => c.WorldBox()).ToArray();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Rect ra = boxes[i], rb = boxes[j];
                    bool overlap = System.Math.Abs(ra.x - rb.x) < (ra.width + rb.width) / 2f && System.Math.Abs(ra.y - rb.y) < (ra.height + rb.height) / 2f;
                    if (overlap && !ReferenceEquals(a.gameObject, b.gameObject)) {
                        int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                        now[ia < ib ? (ia, ib) : (ib, ia)] = (a, b);
                    }
                }
            }
            Dictionary<(int, int), (BoxCollider2D, BoxCollider2D)> before = s_touching;
            s_touching = now;
            foreach (KeyValuePair<(int, int), (BoxCollider2D, BoxCollider2D)> pair in before) {
                if (!now.ContainsKey(pair.Key)) {
                    Deliver(Message.OnTriggerExit2D, pair.Value.Item1, pair.Value.Item2);
                }
            }
            foreach (KeyValuePair<(int, int), (BoxCollider2D, BoxCollider2D)> pair in now) {
                if (!before.ContainsKey(pair.Key)) {
                    Deliver(Message.OnTriggerEnter2D, pair.Value.Item1, pair.Value.Item2);
                }
            }
        }

        private static void Deliver(Message message, BoxCollider2D a, BoxCollider2D b) {
            Send(message, a, b);
            Send(message, b, a);
        }

        /// <summary>Calls the message on every awake behaviour of target's object (disabled ones too, as the engine does).</summary>
        private static void Send(Message message, BoxCollider2D target, BoxCollider2D other) {
            GameObject go = target.gameObject;
            if (go.m_destroyed || !go.activeInHierarchy) {
                return;
            }
            foreach (MonoBehaviour m in go.m_components.OfType<MonoBehaviour>().ToArray()) {
                if (m.m_awoken && !m.m_destroyed) {
                    EngineHost.Send(m, message, other);
                }
            }
        }

        internal static void Clear() {
            s_touching.Clear();
        }
    }
}
