// Stand-in for Unity's engine (UnityEngine): the host side that plays Unity's part (scene loading, frames, input, life cycle, Instantiate). Our own small code, not Unity's; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public string name;
            public double at;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> pending = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Routine> invokes = new List<Routine>();
        internal static bool building, loadPending;
        internal static int frame;
        internal static double now;
        internal static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        static Action builder;

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, List<FieldInfo>> copied = new Dictionary<Type, List<FieldInfo>>();
        static readonly Dictionary<Type, List<FieldInfo>> lists = new Dictionary<Type, List<FieldInfo>>();

        public static bool QuitRequested { get; internal set; }

        public static void RegisterSceneBuilder(Action buildScene0)
        {
            builder = buildScene0;
        }

        // Builds scene 0; its active objects wake once the builder has returned.
        public static void LoadFirstScene()
        {
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (Component c in components.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy) Awake(c);
        }

        public static void RunFrame(float deltaTime)
        {
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.started && Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // Only Start and Update are sent each frame; FixedUpdate and LateUpdate never run,
            // unlike Unity.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && b.started && Live(b)) Send(b, "Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (Due(r)) Step(r);
            }
            foreach (Routine r in invokes.ToArray())
                if (invokes.Contains(r) && Due(r))
                {
                    invokes.Remove(r);
                    Send(r.owner, r.name);
                }
            DestroyPending();
            if (loadPending)
            {
                loadPending = false;
                foreach (GameObject g in objects.ToArray())
                    if (g.transform.parent == null && !g.prefab && !g.keep) Kill(g);
                DestroyPending();
                // Scene 0 is built again whatever index was passed to LoadLevel, unlike Unity,
                // which loads the requested scene.
                LoadFirstScene();
            }
            Input.Clear();
        }

        static bool Live(MonoBehaviour b)
        {
            return b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static bool Due(Routine r)
        {
            return frame > r.frame && now + 1e-6 >= r.at;
        }

        public static void PressKey(KeyCode key)
        {
            Input.keys.Add(key);
        }

        public static void MouseDown(Vector3 screenPosition)
        {
            Input.mouseDown = true;
            Input.mousePosition = screenPosition;
        }

        // As Unity's default mouse simulation, the first finger that goes down also presses the left button there.
        public static void SetTouches(params Touch[] touches)
        {
            Input.touchArray = touches;
            if (touches.Length > 0 && touches[0].phase == TouchPhase.Began) MouseDown(touches[0].position);
        }

        public static void SetPlatform(RuntimePlatform value)
        {
            platform = value;
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnApplicationPause", paused);
        }

        // A template for Instantiate that belongs to no scene: no messages, no tag search, no raycast.
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        // Every component of type T on scene objects, active or not, in creation order.
        public static IEnumerable<T> FindAll<T>()
        {
            return components.Where(c => c is T && !c.gameObject.isPrefab).Cast<T>().ToList();
        }

        // For tests: every object gone (no messages), time 0, input and platform back to the start.
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            pending.Clear();
            routines.Clear();
            invokes.Clear();
            now = 0;
            frame = 0;
            Time.deltaTime = 0;
            Input.Clear();
            Input.mousePosition = Vector3.zero;
            platform = RuntimePlatform.WindowsEditor;
            QuitRequested = false;
            building = loadPending = false;
            builder = null;
            Social.Active = new LocalPlatform();
            Random.source = new System.Random(1);
        }

        // ---- life cycle ----

        internal static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        // Wakes the object and its descendants that are active in the hierarchy.
        internal static void Wake(GameObject g)
        {
            // This sends Awake only; OnEnable is never sent here, unlike Unity, which also sends
            // OnEnable when an object becomes active.
            if (building || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray()) Awake(c);
            foreach (Transform t in g.transform.children.ToArray()) Wake(t.gameObject);
        }

        // Calls a message (any visibility, declared on the class or its bases) when there is one.
        internal static void Send(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
            {
                Type[] types = Array.ConvertAll(args, a => a.GetType());
                for (Type t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, Declared, null, types, null);
                methods[(c.GetType(), name)] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException, c, name); }
        }

        // As Unity, an exception in a script is logged and the frame goes on.
        static void Report(Exception e, Component c, string name)
        {
            Console.Error.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + e);
        }

        /// <summary>
        /// Only a yielded WaitForSeconds delays by time; any other yielded value, a nested
        /// IEnumerator or Coroutine included, resumes on the next frame, whereas Unity waits for a
        /// yielded coroutine to finish.
        /// </summary>
        internal static void Step(Routine r)
        {
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e)
            {
                Report(e, r.owner, "coroutine");
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.at = now + (r.it.Current is WaitForSeconds w ? w.seconds : 0);
            if (!routines.Contains(r)) routines.Add(r);
        }

        static void DestroyPending()
        {
            while (pending.Count > 0)
            {
                Object o = pending[0];
                pending.RemoveAt(0);
                if (o is GameObject g) Kill(g);
                else if (o is Component c) KillComponent(c);
                else o.destroyed = true;
            }
        }

        /// <summary>
        /// No OnDisable is sent before OnDestroy, unlike Unity, which first disables an active
        /// behaviour that is being destroyed.
        /// </summary>
        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
            foreach (Component c in g.components.ToArray()) KillComponent(c);
            g.transform.parent?.children.Remove(g.transform);
            g.destroyed = true;
            objects.Remove(g);
        }

        static void KillComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            components.Remove(c);
            routines.RemoveAll(r => r.owner == (object)c);
            invokes.RemoveAll(r => r.owner == (object)c);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform))
                {
                    foreach (FieldInfo f in CopiedFields(c.GetType())) f.SetValue(pair.Value, CopyValue(f.GetValue(c), map));
                    FillLists((Component)pair.Value);
                }
            Wake(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localScale = source.transform.localScale;
            g.transform.rotation = source.transform.rotation;
            if (parent != null) g.transform.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(d, false);
                map[c] = d;
            }
            foreach (Transform t in source.transform.children.ToArray()) CloneTree(t.gameObject, g.transform, map);
            return g;
        }

        // All the fields of the engine's own components; public and [SerializeField] ones of the others.
        static List<FieldInfo> CopiedFields(Type type)
        {
            if (copied.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (t.Namespace == "UnityEngine" || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        list.Add(f);
            return copied[type] = list;
        }

        // References into the copied tree point at the copies; arrays and Lists are copied.
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // Any other reference value, such as an instance of a [Serializable] class or a
            // Dictionary, is shared between original and copy; Unity's serializer gives the copy
            // its own instances of serializable classes and does not copy types it cannot
            // serialize.
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a && a.Rank == 1)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(CopyValue(e, map));
                return n;
            }
            return v;
        }

        // As Unity's serializer, public array and List fields are never null.
        internal static void FillLists(Component c)
        {
            // Only public fields are filled here; Unity's serializer also fills private array and
            // List fields marked [SerializeField].
            Type type = c.GetType();
            if (!lists.TryGetValue(type, out List<FieldInfo> list))
            {
                list = type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsInitOnly
                    && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))).ToList();
                lists[type] = list;
            }
            foreach (FieldInfo f in list)
                if (f.GetValue(c) == null)
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }
    }
}
