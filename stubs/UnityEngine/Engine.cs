// Stand-in for Unity: the engine's part, which the Unity player would do. It keeps the scene's
// objects, sends the scripts their messages by name (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnAnimatorIK), runs Invoke, coroutines, Destroy and scene loads, and copies objects
// for Instantiate. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// The host-facing side of the Unity stand-in, for the program that plays the engine's part:
    /// register a scene's builder, keep an object as a prefab, run one frame. Not a Unity API.
    /// </summary>
    public static class EngineHost
    {
        public static void RegisterScene(string name, Action build) => Engine.Scenes[name] = build;

        /// <summary>Keeps the object outside every scene, as a prefab: it gets no messages.</summary>
        public static void KeepAsPrefab(GameObject go)
        {
            go.m_Prefab = true;
            Engine.Reparent(go.transform, null);
        }

        /// <summary>Runs one frame of that many seconds; true when a scene was loaded at its end.</summary>
        public static bool Frame(float seconds) => Engine.Frame(seconds);

        public static bool QuitRequested => Engine.Quit;

        /// <summary>Holds the input axis at that value, as a player's stick or tilt would, until it is set again.</summary>
        public static void SetAxis(string axisName, float value) => Input.Axes[axisName] = value;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double at;
        internal int frame;
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static string ActiveScene = "";
        internal static double Now;
        internal static bool Quit;
        static string s_PendingScene;
        static int s_Building, s_Frame;
        static readonly List<(Object obj, double at)> s_Destroys = new List<(Object, double)>();
        static readonly List<(MonoBehaviour owner, string method, double at, int frame)> s_Invokes = new List<(MonoBehaviour, string, double, int)>();
        static readonly List<Coroutine> s_Routines = new List<Coroutine>();
        static readonly List<Action> s_NextFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Type[] s_EngineTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
        const double Epsilon = 1e-5;

        internal static Component Attach(GameObject go, Component component)
        {
            component.m_GameObject = go;
            go.m_Components.Add(component);
            return component;
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        internal static void NextFrame(Action action) => s_NextFrame.Add(action);

        internal static bool Frame(float seconds)
        {
            s_Frame++;
            var due = s_NextFrame.ToList();
            s_NextFrame.Clear();
            foreach (var action in due)
                Guard(action);

            Time.deltaTime = seconds * Time.timeScale;
            Now += Time.deltaTime;
            var live = Live();
            foreach (var mb in live.Where(mb => mb.m_Live && !mb.m_Started))
            {
                mb.m_Started = true;
                Send(mb, "Start");
            }
            foreach (var mb in live.Where(mb => mb.m_Live && mb.m_Started))
                Send(mb, "Update");
            foreach (var invoke in s_Invokes.Where(i => Due(i.at, i.frame)).OrderBy(i => i.at).ToList())
            {
                s_Invokes.Remove(invoke);
                if (!invoke.owner.m_Destroyed)
                    Send(invoke.owner, invoke.method);
            }
            foreach (var routine in s_Routines.ToList())
            {
                if (routine.owner.m_Destroyed || !routine.owner.gameObject.activeInHierarchy)
                    s_Routines.Remove(routine);
                else if (Due(routine.at, routine.frame))
                    Step(routine);
            }
            var late = Live();
            foreach (var mb in late)
                Send(mb, "LateUpdate");
            // This stub sends OnAnimatorIK every frame, with layer 0, to each script on an object
            // whose Animator is enabled. Unity calls it only for animator layers that have IK Pass
            // turned on.
            foreach (var mb in late.Where(mb => mb.GetComponent<Animator>() is Animator a && a.enabled))
                Send(mb, "OnAnimatorIK", 0);

            foreach (var destroy in s_Destroys.Where(d => d.at <= Now + Epsilon).ToList())
            {
                s_Destroys.Remove(destroy);
                DestroyNow(destroy.obj);
            }
            if (s_PendingScene == null)
                return false;
            string scene = s_PendingScene;
            s_PendingScene = null;
            foreach (var root in Roots.Where(r => !r.m_Kept).ToList())
                DestroyNow(root);
            ActiveScene = scene;
            // When the name isn't registered, Unity logs an error and keeps the current scene.
            // Here the old roots are already destroyed and ActiveScene already names the missing
            // scene, so only kept objects remain.
            if (!Scenes.TryGetValue(scene, out var build))
            {
                Console.Error.WriteLine("Scene '" + scene + "' couldn't be loaded: it is not registered.");
                return true;
            }
            s_Building++;
            try { build(); }
            finally { s_Building--; }
            foreach (var root in Roots.ToList())
                Refresh(root);
            return true;
        }

        /// <summary>Due from the frame after the one that set it, once its scaled time has come.</summary>
        static bool Due(double at, int frame) => frame < s_Frame && at <= Now + Epsilon;

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            void Walk(GameObject go)
            {
                list.AddRange(go.m_Components.OfType<MonoBehaviour>().Where(mb => mb.m_Live));
                foreach (var child in go.transform.m_Children.ToList())
                    Walk(child.gameObject);
            }
            foreach (var root in Roots.ToList())
                Walk(root);
            return list;
        }

        internal static GameObject Find(Func<GameObject, bool> match)
        {
            GameObject Walk(GameObject go)
            {
                if (!go.activeInHierarchy)
                    return null;
                return match(go) ? go : go.transform.m_Children.Select(c => Walk(c.gameObject)).FirstOrDefault(f => f != null);
            }
            return Roots.ToList().Select(Walk).FirstOrDefault(f => f != null);
        }

        internal static GameObject[] RootObjects() => Roots.ToArray();

        /// <summary>
        /// Brings each script of the object and its children up to date with its state: Awake once
        /// it is first active, then OnEnable or OnDisable as it turns on or off.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            var root = go.transform;
            while (root.m_Parent != null)
                root = root.m_Parent;
            if (s_Building > 0 || root.gameObject.m_Prefab)
                return;
            foreach (var mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.m_Destroyed)
                    continue;
                if (go.activeInHierarchy && !mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    Send(mb, "Awake");
                }
                bool live = go.activeInHierarchy && mb.m_Enabled;
                if (live != mb.m_Live)
                {
                    mb.m_Live = live;
                    Send(mb, live ? "OnEnable" : "OnDisable");
                }
            }
            foreach (var child in go.transform.m_Children.ToList())
                Refresh(child.gameObject);
        }

        internal static void Reparent(Transform t, Transform parent)
        {
            if (t.m_Parent != null)
                t.m_Parent.m_Children.Remove(t);
            else
                Roots.Remove(t.gameObject);
            t.m_Parent = parent;
            if (parent != null)
                parent.m_Children.Add(t);
            else if (!t.gameObject.m_Prefab && !t.gameObject.m_Destroyed)
                Roots.Add(t.gameObject);
        }

        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            var type = mb.GetType();
            if (!s_Methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                s_Methods[(type, name)] = method;
            }
            if (method != null)
                Guard(() => method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg }));
        }

        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.Error.WriteLine(e is TargetInvocationException t ? t.InnerException : e); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            s_Routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more)
            {
                s_Routines.Remove(c);
                return;
            }
            c.frame = s_Frame;
            // Any yielded value other than WaitForSeconds resumes on the next frame. Unity makes a
            // yielded Coroutine wait until that coroutine ends, and it has other wait types that
            // this stub doesn't honour.
            c.at = Now + (c.routine.Current is WaitForSeconds wait ? wait.m_Seconds : 0);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => s_Invokes.Add((owner, method, Now + time, s_Frame));

        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null))
                s_Destroys.Add((obj, Now + t));
        }

        /// <summary>
        /// No destroyed script gets OnDestroy here, only OnDisable, for the script itself or
        /// through Refresh for a GameObject. Unity also sends OnDestroy.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            if (obj is Component component)
            {
                obj.m_Destroyed = true;
                component.gameObject.m_Components.Remove(component);
                if (component is MonoBehaviour mb && mb.m_Live)
                    Send(mb, "OnDisable");
                return;
            }
            var go = (GameObject)obj;
            go.m_Destroyed = true;
            Refresh(go);
            Reparent(go.transform, null);
            void Mark(GameObject g)
            {
                g.m_Destroyed = true;
                g.m_Components.ForEach(c => c.m_Destroyed = true);
                g.transform.m_Children.ForEach(c => Mark(c.gameObject));
            }
            Mark(go);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go.transform.parent != null)
                Console.Error.WriteLine("DontDestroyOnLoad only works for root GameObjects: " + go.name + " is not kept.");
            else
                go.m_Kept = true;
        }

        /// <summary>
        /// The load happens at the end of the current Frame call, after that frame's updates and
        /// destroys. Unity completes a single-mode LoadScene in the next frame.
        /// </summary>
        internal static void LoadScene(string name) => s_PendingScene = name;

        /// <summary>
        /// Fills the fields that Unity serializes and that are still null, as Unity's loader leaves
        /// them: an empty array or list, an empty string, a new [Serializable] object.
        /// </summary>
        internal static void FillSerialized(object target, int depth)
        {
            if (target is Component && !(target is MonoBehaviour) || depth > 6)
                return;
            foreach (var field in SerializedFields(target.GetType()).Where(f => f.GetValue(target) == null))
            {
                var type = field.FieldType;
                object value = null;
                if (type == typeof(string))
                    value = "";
                else if (type.IsArray)
                    value = Array.CreateInstance(type.GetElementType(), 0);
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || IsSerializableClass(type))
                    FillSerialized(value = Activator.CreateInstance(type), depth + 1);
                field.SetValue(target, value);
            }
        }

        static bool IsSerializableClass(Type type)
            => type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;

        /// <summary>Unity's rule: instance fields that are public or marked [SerializeField].</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized)
                        yield return f;
        }

        /// <summary>
        /// Copies the object with its children and components. Script fields that Unity serializes
        /// are copied, references into the copied hierarchy point at the copies, and listeners whose
        /// target is a copied component are rebound to its copy.
        /// </summary>
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            s_Building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                    CopyFields(pair.Key, pair.Value, map, !(pair.Key is MonoBehaviour) || pair.Key.GetType().Assembly == typeof(Engine).Assembly);
                if (position.HasValue)
                    copy.transform.position = position.Value;
                if (rotation.HasValue)
                    copy.transform.rotation = rotation.Value;
            }
            finally { s_Building--; }
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_Active = source.m_Active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect)
                ((RectTransform)go.transform).sizeDelta = rect.sizeDelta;
            if (parent != null)
                Reparent(go.transform, parent);
            foreach (var component in source.m_Components.Where(c => !(c is Transform)))
                map[component] = Attach(go, (Component)Activator.CreateInstance(component.GetType()));
            foreach (var child in source.transform.m_Children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, bool allFields)
        {
            if (source is Behaviour behaviour)
                ((Behaviour)target).m_Enabled = behaviour.m_Enabled;
            var fields = allFields
                ? source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => Array.IndexOf(s_EngineTypes, f.DeclaringType) < 0)
                : SerializedFields(source.GetType());
            foreach (var field in fields)
                field.SetValue(target, Copy(field.GetValue(source), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case UnityEvent e:
                    var copy = (UnityEvent)Activator.CreateInstance(e.GetType());
                    foreach (var call in e.m_Calls)
                        copy.m_Calls.Add(call.Target != null && map.TryGetValue(call.Target, out var to)
                            ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), to, call.Method) : call);
                    return copy;
                case Array array:
                    var items = (Array)array.Clone();
                    for (int i = 0; i < items.Length; i++)
                        items.SetValue(Copy(items.GetValue(i), map), i);
                    return items;
                // A dictionary field is copied into a new dictionary. Unity's serializer doesn't
                // keep dictionaries, so a Unity copy has the field's initial value instead.
                case IDictionary dictionary:
                    return Activator.CreateInstance(value.GetType(), dictionary);
            }
            if (!IsSerializableClass(value.GetType()))
                return value;
            var clone = Activator.CreateInstance(value.GetType());
            CopyFields(value, clone, map, false);
            return clone;
        }
    }
}
