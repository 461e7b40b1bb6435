// Stand-in for UnityEngine.GameObject (engine not available here): components, tag, active state, GetComponent*.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>
    /// An object of the scene: a Transform plus components, a tag and an active flag.
    /// </summary>
    public sealed class GameObject : Object {

        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_dontDestroyOnLoad;
        [NonSerialized] private Transform m_transform;

        /// <summary>Creates an active object at the root, with a Transform.</summary>
        public GameObject(string name) {
            this.name = name;
            m_transform = (Transform)EngineHost.CreateComponent(this, typeof(Transform));
            m_components.Add(m_transform);
            EngineHost.Register(this);
        }

        public Transform transform {
            get { return m_transform; }
        }

        public GameObject gameObject {
            get { return this; }
        }

        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, which throws when a tag that is not
        /// defined is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag) {
            return this.tag == tag;
        }

        public bool activeSelf {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy {
            get {
                if (m_destroyed || !m_activeSelf) {
                    return false;
                }
                Transform parent = m_transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Activates or deactivates the object; OnEnable/OnDisable follow.</summary>
        public void SetActive(bool value) {
            if (m_destroyed) {
                throw new MissingReferenceException("The GameObject '" + name + "' has been destroyed but you are still trying to access it.");
            }
            if (m_activeSelf == value) {
                return;
            }
            EngineHost.ChangeHierarchy(this, () => m_activeSelf = value);
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component (and those it requires); a Transform subtype replaces the Transform.</summary>
        public Component AddComponent(Type componentType) {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) {
                    AddComponent(req.m_Type0);
                }
            }
            Component component = EngineHost.CreateComponent(this, componentType);
            if (component is Transform newTransform) {
                newTransform.CopyFrom(m_transform);
                m_components[m_components.IndexOf(m_transform)] = newTransform;
                m_transform.m_destroyed = true;
                m_transform = newTransform;
                return newTransform;
            }
            m_components.Add(component);
            EngineHost.Refresh(this, false);
            return component;
        }

        public Component GetComponent(Type type) {
            foreach (Component c in m_components) {
                if (type.IsInstanceOfType(c)) {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>() {
            foreach (Component c in m_components) {
                if (c is T t) {
                    return t;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) {
            if (!includeInactive && !activeInHierarchy) {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null) {
                return own;
            }
            foreach (Transform child in m_transform.m_children) {
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) {
                return;
            }
            foreach (Component c in m_components) {
                if (c is T t) {
                    found.Add(t);
                }
            }
            foreach (Transform child in m_transform.m_children) {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }

        /// <summary>Searches this object, then its parents (active objects only).</summary>
        public Component GetComponentInParent(Type type) {
            for (Transform t = m_transform; t != null; t = t.parent) {
                if (t.gameObject.activeInHierarchy) {
                    Component c = t.gameObject.GetComponent(type);
                    if (c != null) {
                        return c;
                    }
                }
            }
            return null;
        }

        public T GetComponentInParent<T>() {
            for (Transform t = m_transform; t != null; t = t.parent) {
                if (t.gameObject.activeInHierarchy) {
                    T c = t.gameObject.GetComponent<T>();
                    if (c != null) {
                        return c;
                    }
                }
            }
            return default(T);
        }
    }
}
