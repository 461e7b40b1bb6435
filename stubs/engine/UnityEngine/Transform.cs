// Stand-in for UnityEngine.Transform and RectTransform (engine not available here): parent/children, world/local position and scale (no rotation).
using System;
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>
    /// Position, scale and place in the hierarchy of a GameObject. Rotation is not modelled.
    /// </summary>
    public class Transform : Component {

        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();
        [SerializeField] private Vector3 m_localPosition;
        [SerializeField] private Vector3 m_localScale = new Vector3(1f, 1f, 1f);

        public Transform parent {
            get { return m_parent; }
        }

        public Transform root {
            get { return m_parent == null ? this : m_parent.root; }
        }

        public int childCount {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index) {
            return m_children[index];
        }

        public Vector3 localPosition {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 localScale {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        /// <summary>World scale: the product of the local scales up the hierarchy.</summary>
        public Vector3 lossyScale {
            get {
                GetWorld(out Vector3 position, out Vector3 scale);
                return scale;
            }
        }

        public Vector3 position {
            get {
                GetWorld(out Vector3 position, out Vector3 scale);
                return position;
            }
            set {
                if (m_parent == null) {
                    m_localPosition = value;
                    return;
                }
                m_parent.GetWorld(out Vector3 p, out Vector3 s);
                m_localPosition = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
            }
        }

        /// <summary>World position and scale in one walk up the hierarchy.</summary>
        internal void GetWorld(out Vector3 position, out Vector3 scale) {
            if (m_parent == null) {
                position = m_localPosition;
                scale = m_localScale;
                return;
            }
            m_parent.GetWorld(out Vector3 p, out Vector3 s);
            position = new Vector3(p.x + s.x * m_localPosition.x, p.y + s.y * m_localPosition.y, p.z + s.z * m_localPosition.z);
            scale = new Vector3(s.x * m_localScale.x, s.y * m_localScale.y, s.z * m_localScale.z);
        }

        private static float Div(float a, float b) {
            return b == 0f ? 0f : a / b;
        }

        /// <summary>Moves this transform under parent (null: to the root); keeps the world position if worldPositionStays.</summary>
        public void SetParent(Transform parent, bool worldPositionStays) {
            if (parent == m_parent) {
                return;
            }
            Vector3 world = position;
            Vector3 scale = lossyScale;
            EngineHost.ChangeHierarchy(gameObject, () => {
                m_parent?.m_children.Remove(this);
                m_parent = parent;
                parent?.m_children.Add(this);
            });
            if (worldPositionStays) {
                position = world;
                Vector3 ps = m_parent == null ? new Vector3(1f, 1f, 1f) : m_parent.lossyScale;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        internal void CopyFrom(Transform other) {
            m_localPosition = other.m_localPosition;
            m_localScale = other.m_localScale;
            m_parent = other.m_parent;
            if (m_parent != null) {
                m_parent.m_children[m_parent.m_children.IndexOf(other)] = this;
            }
            m_children.AddRange(other.m_children);
            foreach (Transform child in m_children) {
                child.m_parent = this;
            }
        }
    }

    /// <summary>
    /// Transform of a UI element: anchored position (kept as the local x/y), anchors and size.
    /// </summary>
    public sealed class RectTransform : Transform {

        public Vector2 anchoredPosition {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 anchorMin { get; set; }

        public Vector2 anchorMax { get; set; }

        public Vector2 sizeDelta { get; set; }
    }
}
