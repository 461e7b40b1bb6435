// Stand-in for the Unity player loop (engine not available here): the host runs frames, loads scenes and reads errors through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    /// <summary>The engine messages the stand-in sends (the editor-only ones are not sent).</summary>
    internal enum Message {
        /// <summary>
        /// A static host stands in for Unity's player loop. RunFrame advances time, sends Start,
        /// checks triggers and sends Update, then resumes coroutines and steps the engine
        /// components. It then sends LateUpdate and OnGUI, resumes end-of-frame coroutines, and
        /// applies deferred destroys and any pending scene load. Messages are found by name per
        /// type and invoked by reflection, and what they throw is collected in Errors. Awake,
        /// OnEnable and OnDisable follow each object's active state through Refresh, which is held
        /// off while s_hold is above zero during Instantiate and scene building.
        /// </summary>
        Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnTriggerEnter2D, OnTriggerExit2D
    }

    /// <summary>
    /// The host's handle on the engine: runs frames (Start, triggers, Update, coroutines, bodies,
    /// animators, audio, LateUpdate, OnGUI, end-of-frame coroutines, deferred Destroy, pending scene load),
    /// keeps the live objects and collects the exceptions thrown by engine messages.
    /// </summary>
    public static class EngineHost {

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<Object> s_pendingDestroy = new List<Object>();
        private static readonly Dictionary<Type, MethodInfo[]> s_messages = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<Type, int> s_executionOrder = new Dictionary<Type, int>();
        private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static string s_pendingLoad;
        private static bool s_loading;
        private static int s_hold;
        private static readonly List<Component> s_stepped = new List<Component>();
        private static readonly Dictionary<Type, bool> s_isStepped = new Dictionary<Type, bool>();
        private static List<MonoBehaviour> s_behaviours;
        private static int s_behavioursVersion;

        /// <summary>Bumped whenever an object or component is added or removed (invalidates the behaviour list).</summary>
        internal static int s_version;

        internal static bool s_inFrame;
        internal static string s_activeScene = "";

        /// <summary>Every exception thrown from an engine message, in order.</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();

        /// <summary>Every live root GameObject, inactive ones too, in creation order.</summary>
        public static IReadOnlyList<GameObject> RootObjects {
            get { return s_objects.Where(go => go.transform.parent == null).ToList(); }
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void RunFrame(float deltaTime) {
            if (s_inFrame) {
                throw new InvalidOperationException("RunFrame called inside a frame");
            }
            s_inFrame = true;
            try {
                Time.Advance(deltaTime);
                foreach (MonoBehaviour b in Behaviours()) {
                    if (b.m_live && !b.m_started && !b.m_destroyed) {
                        b.m_started = true;
                        if (Send(b, Message.Start) is IEnumerator routine) {
                            b.StartCoroutine(routine);
                        }
                    }
                }
                s_stepped.RemoveAll(c => c.m_destroyed);
                // Unlike Unity, which runs physics and trigger messages in fixed-timestep steps
                // that can happen zero or several times a frame, triggers here are checked exactly
                // once per frame, before Update.
                Triggers.Step(s_stepped.OfType<BoxCollider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList());
                foreach (MonoBehaviour b in Behaviours()) {
                    if (b.m_live && b.m_started) {
                        Send(b, Message.Update);
                    }
                }
                Coroutines.Step(false);
                foreach (Component c in s_stepped.ToArray()) {
                    if (!c.m_destroyed && (!(c is Behaviour be) || be.enabled) && c.gameObject.activeInHierarchy) {
                        // Engine components advance once per frame with the frame's own deltaTime,
                        // not with a fixed physics step as in Unity.
                        c.EngineStep(deltaTime);
                    }
                }
                foreach (MonoBehaviour b in Behaviours()) {
                    if (b.m_live && b.m_started) {
                        Send(b, Message.LateUpdate);
                    }
                }
                GUI.Labels.Clear();
                foreach (MonoBehaviour b in Behaviours()) {
                    if (b.m_live && b.m_started) {
                        Send(b, Message.OnGUI);
                    }
                }
                Coroutines.Step(true);
                FlushDestroys();
            } finally {
                s_inFrame = false;
            }
            RunPendingLoads();
            FlushDestroys();
        }

        /// <summary>
        /// Drops every object, time, input, errors and pending loads; keeps the registered scenes. As
        /// when the engine quits, OnDisable then OnDestroy run first, so handlers on static events and
        /// entries in static lists are removed.
        /// </summary>
        public static void Reset() {
            foreach (GameObject go in s_objects.ToArray()) {
                foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToArray()) {
                    if (b.m_live) {
                        b.m_live = false;
                        Send(b, Message.OnDisable);
                    }
                }
            }
            foreach (GameObject go in s_objects.ToArray()) {
                foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToArray()) {
                    if (b.m_awoken && !b.m_destroyed) {
                        Send(b, Message.OnDestroy);
                    }
                }
            }
            foreach (GameObject go in s_objects) {
                go.m_destroyed = true;
                foreach (Component c in go.m_components) {
                    c.m_destroyed = true;
                }
            }
            s_objects.Clear();
            s_stepped.Clear();
            s_version++;
            s_pendingDestroy.Clear();
            s_pendingLoad = null;
            s_loading = false;
            s_inFrame = false;
            s_hold = 0;
            s_activeScene = "";
            Coroutines.Clear();
            Triggers.Clear();
            Time.Reset();
            Input.Reset();
            Rewired.ReInput.Clear();
            PlayerPrefs.Forget();
            Application.QuitRequested = false;
            Errors.Clear();
        }

        /// <summary>Records an exception thrown by game code and logs it (unless Debug.Quiet).</summary>
        internal static void ReportError(Exception e) {
            if (e is TargetInvocationException tie && tie.InnerException != null) {
                e = tie.InnerException;
            }
            Errors.Add(e);
            if (!Debug.Quiet) {
                Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
            }
        }

        internal static void Register(GameObject go) {
            s_version++;
            s_objects.Add(go);
        }

        internal static Component CreateComponent(GameObject owner, Type type) {
            GameObject previous = Component.s_constructingOwner;
            Component.s_constructingOwner = owner;
            s_version++;
            Component component;
            try {
                component = (Component)Activator.CreateInstance(type, true);
            } finally {
                Component.s_constructingOwner = previous;
            }
            if (!s_isStepped.TryGetValue(type, out bool stepped)) {
                stepped = typeof(BoxCollider2D).IsAssignableFrom(type)
                    || type.GetMethod("EngineStep", BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType != typeof(Component);
                s_isStepped[type] = stepped;
            }
            if (stepped) {
                s_stepped.Add(component);
            }
            return component;
        }

        // ---- messages ----

        /// <summary>Calls an engine message (found by name on the runtime type or its bases) and catches what it throws.</summary>
        internal static object Send(MonoBehaviour b, Message message, object argument = null) {
            MethodInfo[] table = b.m_messageTable;
            if (table == null) {
                table = b.m_messageTable = MessageTable(b.GetType());
            }
            MethodInfo method = table[(int)message];
            if (method == null) {
                return null;
            }
            try {
                return method.Invoke(b, argument == null ? null : new object[] { argument });
            } catch (TargetInvocationException e) {
                ReportError(e.InnerException);
                return null;
            }
        }

        /// <summary>The message methods of a type, indexed by Message (cached per type).</summary>
        private static MethodInfo[] MessageTable(Type type) {
            if (s_messages.TryGetValue(type, out MethodInfo[] cached)) {
                return cached;
            }
            Message[] messages = (Message[])Enum.GetValues(typeof(Message));
            MethodInfo[] table = new MethodInfo[messages.Length];
            foreach (Message message in messages) {
                string name = message.ToString();
                int parameterCount = message >= Message.OnTriggerEnter2D ? 1 : 0;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && table[(int)message] == null; t = t.BaseType) {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition) {
                            table[(int)message] = m;
                            break;
                        }
                    }
                }
            }
            s_messages[type] = table;
            return table;
        }

        private static int ExecutionOrder(Type type) {
            if (!s_executionOrder.TryGetValue(type, out int order)) {
                DefaultExecutionOrder attribute = (DefaultExecutionOrder)Attribute.GetCustomAttribute(type, typeof(DefaultExecutionOrder), true);
                order = attribute == null ? 0 : attribute.m_Order;
                s_executionOrder[type] = order;
            }
            return order;
        }

        /// <summary>The MonoBehaviours of live objects, in execution order then creation order.</summary>
        private static List<MonoBehaviour> Behaviours() {
            if (s_behaviours != null && s_behavioursVersion == s_version) {
                return s_behaviours;
            }
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects) {
                foreach (Component c in go.m_components) {
                    if (c is MonoBehaviour b) {
                        list.Add(b);
                    }
                }
            }
            // OrderBy is stable, so scripts with equal execution order keep creation order, an
            // order Unity does not guarantee.
            s_behaviours = list.OrderBy(b => ExecutionOrder(b.GetType())).ToList();
            s_behavioursVersion = s_version;
            return s_behaviours;
        }

        private static List<GameObject> Subtree(GameObject root) {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++) {
                foreach (Transform child in list[i].transform.m_children) {
                    list.Add(child.gameObject);
                }
            }
            return list;
        }

        // ---- activation ----

        /// <summary>Applies a change of active state or parent, then sends Awake/OnEnable/OnDisable as needed.</summary>
        internal static void ChangeHierarchy(GameObject go, Action change) {
            change();
            Refresh(go, true);
        }

        /// <summary>Brings the behaviours of go (and its children if subtree) in line with their object's state.</summary>
        internal static void Refresh(GameObject go, bool subtree) {
            if (s_hold > 0) {
                return;
            }
            foreach (GameObject o in subtree ? Subtree(go) : new List<GameObject> { go }) {
                RefreshSelf(o);
            }
        }

        private static void RefreshSelf(GameObject go) {
            if (go.m_destroyed) {
                return;
            }
            foreach (Component c in go.m_components.ToArray()) {
                if (!(c is MonoBehaviour b) || b.m_destroyed) {
                    continue;
                }
                if (!b.m_awoken && go.activeInHierarchy) {
                    b.m_awoken = true;
                    Send(b, Message.Awake);
                }
                bool shouldLive = b.m_awoken && !b.m_destroyed && b.enabled && go.activeInHierarchy;
                if (shouldLive && !b.m_live) {
                    b.m_live = true;
                    Send(b, Message.OnEnable);
                } else if (!shouldLive && b.m_live) {
                    b.m_live = false;
                    Send(b, Message.OnDisable);
                }
            }
            if (!go.activeInHierarchy) {
                Coroutines.StopObject(go);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj) {
            if (Object.IsNull(obj) || s_pendingDestroy.Contains(obj)) {
                return;
            }
            s_pendingDestroy.Add(obj);
            // Outside a frame or scene load the object is destroyed at once, whereas Unity's
            // Destroy always waits until after the current Update loop.
            if (!s_inFrame && !s_loading) {
                FlushDestroys();
            }
        }

        private static void FlushDestroys() {
            while (s_pendingDestroy.Count > 0) {
                Object obj = s_pendingDestroy[0];
                s_pendingDestroy.RemoveAt(0);
                if (obj.m_destroyed) {
                    continue;
                }
                if (obj is GameObject go) {
                    DestroyObject(go);
                } else if (obj is Component c) {
                    DestroyComponent(c);
                } else {
                    obj.m_destroyed = true;
                }
            }
        }

        private static void DestroyObject(GameObject go) {
            s_version++;
            List<GameObject> subtree = Subtree(go);
            foreach (GameObject o in subtree) {
                foreach (MonoBehaviour b in o.m_components.OfType<MonoBehaviour>().ToArray()) {
                    if (b.m_live) {
                        b.m_live = false;
                        Send(b, Message.OnDisable);
                    }
                }
            }
            foreach (GameObject o in subtree) {
                foreach (MonoBehaviour b in o.m_components.OfType<MonoBehaviour>().ToArray()) {
                    if (b.m_awoken && !b.m_destroyed) {
                        Send(b, Message.OnDestroy);
                    }
                }
            }
            Transform t = go.transform;
            t.m_parent?.m_children.Remove(t);
            t.m_parent = null;
            foreach (GameObject o in subtree) {
                o.m_destroyed = true;
                foreach (Component c in o.m_components) {
                    c.m_destroyed = true;
                }
                s_objects.Remove(o);
            }
        }

        private static void DestroyComponent(Component c) {
            // Unlike Unity, which logs an error when a Transform is destroyed, the stub ignores
            // the request silently.
            if (c is Transform) {
                return;
            }
            if (c is MonoBehaviour b) {
                if (b.m_live) {
                    b.m_live = false;
                    Send(b, Message.OnDisable);
                }
                if (b.m_awoken) {
                    Send(b, Message.OnDestroy);
                }
                Coroutines.StopAll(b, null);
            }
            c.m_gameObject.m_components.Remove(c);
            c.m_destroyed = true;
            s_version++;
        }

        // ---- find / instantiate ----

        /// <summary>The components (or GameObjects) of type on active objects; callers must not change the scene while enumerating.</summary>
        internal static IEnumerable<Object> FindObjects(Type type) {
            bool objects = type.IsAssignableFrom(typeof(GameObject));
            for (int i = 0; i < s_objects.Count; i++) {
                GameObject go = s_objects[i];
                if (go.m_destroyed || !go.activeInHierarchy) {
                    continue;
                }
                if (objects) {
                    yield return go;
                }
                for (int j = 0; j < go.m_components.Count; j++) {
                    if (type.IsInstanceOfType(go.m_components[j])) {
                        yield return go.m_components[j];
                    }
                }
            }
        }

        internal static T Instantiate<T>(T original, Vector3 position) where T : Object {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity can also instantiate other Objects such as ScriptableObjects; the stub throws
            // for anything but a GameObject or a Component.
            if (source == null) {
                throw new ArgumentException("Instantiate: original must be a GameObject or a Component");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            s_hold++;
            try {
                clone = CloneTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map) {
                    if (pair.Key is Component) {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                clone.name = source.name + "(Clone)";
                clone.transform.position = position;
            } finally {
                s_hold--;
            }
            Refresh(clone, true);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map) {
            GameObject go = new GameObject(source.name);
            go.m_activeSelf = source.m_activeSelf;
            go.tag = source.tag;
            if (source.transform.GetType() != typeof(Transform)) {
                go.AddComponent(source.transform.GetType());
            }
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_components) {
                if (c is Transform) {
                    continue;
                }
                Component copy = CreateComponent(go, c.GetType());
                go.m_components.Add(copy);
                map[c] = copy;
            }
            if (parent != null) {
                go.transform.m_parent = parent.transform;
                parent.transform.m_children.Add(go.transform);
            }
            foreach (Transform child in source.transform.m_children) {
                CloneTree(child.gameObject, go, map);
            }
            return go;
        }

        /// <summary>Copies the serialized fields (all fields for engine types), remapping references into the clone.</summary>
        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map) {
            for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) {
                        continue;
                    }
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) {
                        continue;
                    }
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map) {
            if (value is Object o) {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array) {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Other values, including instances of plain serializable classes, are shared with the
            // original here instead of being deep-copied as Unity's serializer does on
            // Instantiate.
            return value;
        }

        // ---- scenes ----

        internal static void RegisterScene(string name, Action build) {
            s_scenes[name] = build;
        }

        internal static void LoadScene(string name) {
            if (!s_scenes.ContainsKey(name)) {
                throw new ArgumentException("Scene '" + name + "' is not registered");
            }
            s_pendingLoad = name;
            // Outside a frame the scene loads at once, while Unity's LoadScene always completes in
            // the next frame.
            if (!s_inFrame && !s_loading) {
                RunPendingLoads();
            }
        }

        private static void RunPendingLoads() {
            while (s_pendingLoad != null) {
                string name = s_pendingLoad;
                s_pendingLoad = null;
                LoadNow(name);
            }
        }

        private static void LoadNow(string name) {
            s_loading = true;
            try {
                foreach (GameObject root in RootObjects) {
                    if (!root.m_dontDestroyOnLoad && !root.m_destroyed) {
                        DestroyObject(root);
                    }
                }
                FlushDestroys();
                Time.s_levelTime = 0;
                s_activeScene = name;
                s_hold++;
                try {
                    s_scenes[name]();
                } finally {
                    s_hold--;
                }
                foreach (GameObject go in s_objects.ToArray()) {
                    RefreshSelf(go);
                }
            } finally {
                s_loading = false;
            }
            FlushDestroys();
        }
    }
}
