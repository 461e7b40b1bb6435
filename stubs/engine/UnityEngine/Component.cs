// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (engine not available here): owner object, enabled flag, coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine {

    /// <summary>
    /// Something attached to a GameObject.
    /// </summary>
    public class Component : Object {

        /// <summary>
        /// Component, Behaviour and MonoBehaviour take their owner from a thread-static value that
        /// EngineHost.CreateComponent sets around construction, and forward lookups to that
        /// GameObject. Changing enabled asks EngineHost to resend Awake, OnEnable or OnDisable.
        /// Coroutines go to the Coroutines scheduler.
        /// </summary>
        [ThreadStatic] internal static GameObject s_constructingOwner;

        [NonSerialized] internal GameObject m_gameObject;

        protected Component() {
            m_gameObject = s_constructingOwner;
        }

        public GameObject gameObject {
            get { return m_gameObject; }
        }

        public Transform transform {
            get { return m_gameObject.transform; }
        }

        public override string name {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public bool CompareTag(string tag) {
            return m_gameObject.CompareTag(tag);
        }

        public T GetComponent<T>() {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) {
            return m_gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public Component GetComponentInParent(Type type) {
            return m_gameObject.GetComponentInParent(type);
        }

        public T GetComponentInParent<T>() {
            return m_gameObject.GetComponentInParent<T>();
        }

        /// <summary>Per-frame work of engine components (bodies, animators, audio), run after the coroutines.</summary>
        internal virtual void EngineStep(float deltaTime) {
        }
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component {

        [SerializeField] private bool m_enabled = true;

        public bool enabled {
            get { return m_enabled; }
            set {
                if (m_enabled == value) {
                    return;
                }
                m_enabled = value;
                if (m_gameObject != null) {
                    EngineHost.Refresh(m_gameObject, false);
                }
            }
        }

        public bool isActiveAndEnabled {
            get { return m_enabled && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// Base of the game's scripts: engine messages are found by name and called by EngineHost.
    /// </summary>
    public class MonoBehaviour : Behaviour {

        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_live;
        [NonSerialized] internal bool m_started;
        [NonSerialized] internal MethodInfo[] m_messageTable;

        public Coroutine StartCoroutine(IEnumerator routine) {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) {
            MethodInfo method = null;
            for (Type t = GetType(); t != null && method == null; t = t.BaseType) {
                method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            if (method == null) {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            IEnumerator routine;
            try {
                routine = (IEnumerator)method.Invoke(this, null);
            } catch (TargetInvocationException e) {
                EngineHost.ReportError(e.InnerException);
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) {
            Coroutines.Stop(routine);
        }

        public void StopCoroutine(string methodName) {
            Coroutines.StopAll(this, methodName);
        }

        public void StopAllCoroutines() {
            Coroutines.StopAll(this, null);
        }
    }
}
