// Stand-in for UnityEngine.Object and ScriptableObject (engine not available here): names, instance ids, Unity's null, Destroy, Instantiate, FindObject(s)OfType, DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object {

        private static int s_nextId;

        [NonSerialized] private readonly int m_instanceId = ++s_nextId;
        [NonSerialized] private string m_name = "";
        [NonSerialized] internal bool m_destroyed;

        public virtual string name {
            get { return m_name; }
            set { m_name = value; }
        }

        public int GetInstanceID() {
            return m_instanceId;
        }

        internal static bool IsNull(Object o) {
            return (object)o == null || o.m_destroyed;
        }

        public static bool operator ==(Object x, Object y) {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) {
            return !(x == y);
        }

        public static implicit operator bool(Object exists) {
            return !IsNull(exists);
        }

        public override bool Equals(object other) {
            if (other != null && !(other is Object)) {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode() {
            return m_instanceId;
        }

        public override string ToString() {
            return m_name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroys the object at the end of the frame (at once outside a frame).</summary>
        public static void Destroy(Object obj) {
            EngineHost.Destroy(obj);
        }

        /// <summary>Keeps the object's root over scene loads.</summary>
        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) {
                go.transform.root.gameObject.m_dontDestroyOnLoad = true;
            }
        }

        /// <summary>Clones a GameObject (or a component's GameObject) with its children and components.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return EngineHost.Instantiate(original, position);
        }

        public static T FindObjectOfType<T>() where T : Object {
            foreach (Object o in EngineHost.FindObjects(typeof(T))) {
                return (T)o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            List<T> found = new List<T>();
            foreach (Object o in EngineHost.FindObjects(typeof(T))) {
                found.Add((T)o);
            }
            return found.ToArray();
        }
    }

    /// <summary>
    /// Data asset base (no asset database here: instances are plain objects).
    /// </summary>
    public class ScriptableObject : Object {
    }

    /// <summary>
    /// Thrown when a destroyed object is used as if it were still there.
    /// </summary>
    public class MissingReferenceException : Exception {
        public MissingReferenceException(string message) : base(message) {
        }
    }
}
