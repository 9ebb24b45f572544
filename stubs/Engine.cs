// Stand-in for the game engine's player loop and scene handling: scene loading, the frame loop
// (Awake, OnEnable, Start, Update, FixedUpdate, coroutines, Invoke), deferred Destroy and
// Instantiate. It is not the engine; the host program (example/) drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class SceneSlot
    {
        public string name;
        public bool loaded;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public static class Engine
    {
        /// <summary>
        /// Each RunFrame moves time forward by exactly this step, whatever real time passed, unlike
        /// Unity, where Time.deltaTime follows the measured frame time.
        /// </summary>
        public const float FrameStep = 1f / 60f;
        public const float FixedStep = 0.02f;
        /// <summary>Exceptions thrown by scripts and load errors, printed and kept as the engine's console does.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; internal set; }

        internal static double time, fixedTime;
        internal static int frame;
        internal static bool inFixed;

        static readonly SceneSlot keep = new SceneSlot { name = "DontDestroyOnLoad", loaded = true };
        static readonly List<SceneSlot> scenes = new List<SceneSlot> { keep };
        static readonly Stack<SceneSlot> building = new Stack<SceneSlot>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(string name, bool additive)> loadQueue = new List<(string, bool)>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Drops every object, scene, builder, resource and input, and sets the clock back to zero.</summary>
        public static void Reset()
        {
            foreach (var s in scenes) foreach (var r in s.roots.ToList()) Kill(r);
            scenes.Clear();
            keep.roots.Clear();
            scenes.Add(keep);
            building.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            loadQueue.Clear();
            builders.Clear();
            Errors.Clear();
            Resources.Clear();
            Input.Clear();
            Physics2D.Clear();
            Purchasing.BillingStandIn.Clear();
            QuitRequested = false;
            time = fixedTime = 0;
            frame = 0;
        }

        public static IEnumerable<string> LoadedScenes => scenes.Where(s => s != keep).Select(s => s.name);

        /// <summary>Every object of the loaded scenes, the kept ones first, depth first in child order.</summary>
        public static IEnumerable<GameObject> Objects()
        {
            foreach (var s in scenes.ToList())
                foreach (var r in s.roots.ToList())
                    foreach (var g in Tree(r)) yield return g;
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var d in Tree(c.gameObject)) yield return d;
        }

        public static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

        public static bool NameMatches(GameObject g, string name) => g.name == name || ("/" + PathOf(g)).EndsWith("/" + name);

        /// <summary>Builds objects kept outside every scene: never found or updated, only copied by Instantiate.</summary>
        public static T Prefab<T>(Func<T> make) where T : Object
        {
            building.Push(null);
            try { return make(); }
            finally { building.Pop(); }
        }

        internal static SceneSlot ActiveScene()
        {
            var s = scenes.FirstOrDefault(x => x != keep);
            if (s == null)
            {
                s = new SceneSlot { name = "Untitled", loaded = true };
                scenes.Add(s);
            }
            return s;
        }

        static SceneSlot SceneOf(GameObject g)
        {
            while (g.transform.parent != null) g = g.transform.parent.gameObject;
            return g.scene;
        }

        internal static bool IsLive(GameObject g) => !g.destroyed && SceneOf(g) is SceneSlot s && s.loaded && scenes.Contains(s);

        internal static void Created(GameObject g)
        {
            var target = building.Count > 0 ? building.Peek() : ActiveScene();
            g.scene = target;
            target?.roots.Add(g);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour && c.gameObject.activeInHierarchy && IsLive(c.gameObject)) Wake(c.gameObject, false);
        }

        internal static void Activate(GameObject g)
        {
            if (IsLive(g)) Wake(g, true);
        }

        static void Wake(GameObject g, bool withChildren)
        {
            if (!g.activeInHierarchy || g.destroyed) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    behaviours.Add(b);
                    Call(b, "Awake");
                }
                if (b.enabled && !b.enableCalled && g.activeInHierarchy)
                {
                    b.enableCalled = true;
                    Call(b, "OnEnable");
                }
            }
            if (withChildren)
                foreach (var c in g.transform.children.ToList()) Wake(c.gameObject, true);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var t in Tree(g))
                foreach (var b in t.components.OfType<MonoBehaviour>())
                {
                    // Coroutines end when their object is switched off.
                    foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner, b))) c.done = true;
                    if (!b.enableCalled) continue;
                    b.enableCalled = false;
                    Call(b, "OnDisable");
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour m) || !m.awoken || !m.gameObject.activeInHierarchy || !IsLive(m.gameObject)) return;
            if (m.enabled && !m.enableCalled) { m.enableCalled = true; Call(m, "OnEnable"); }
            else if (!m.enabled && m.enableCalled) { m.enableCalled = false; Call(m, "OnDisable"); }
        }

        internal static void Reparent(Transform t, Transform p, bool worldPositionStays)
        {
            var g = t.gameObject;
            var world = t.position;
            bool wasActive = g.activeInHierarchy, wasLive = IsLive(g);
            var oldScene = SceneOf(g);
            if (t.parentT != null) t.parentT.children.Remove(t);
            else g.scene?.roots.Remove(g);
            t.parentT = p;
            if (p != null)
            {
                p.children.Add(t);
                g.scene = null;
            }
            else
            {
                g.scene = oldScene;
                oldScene?.roots.Add(g);
            }
            if (worldPositionStays) t.position = world;
            bool nowActive = g.activeInHierarchy, nowLive = IsLive(g);
            if (nowLive && nowActive && !(wasLive && wasActive)) Wake(g, true);
            else if (wasLive && wasActive && !nowActive) Deactivate(g);
        }

        internal static void KeepOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g == null || g.transform.parent != null) return;
            g.scene?.roots.Remove(g);
            g.scene = keep;
            keep.roots.Add(g);
        }

        internal static Object FindObjectOfType(Type type) =>
            Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        //
        // Instantiate: copies the hierarchy and every serialized field; references into the copied
        // hierarchy point at the copy, references outside it (assets, other objects) stay.
        //
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            // Only a GameObject or a Component can be copied here; any other Object, such as a
            // ScriptableObject or a Material, throws, while Unity's Instantiate copies those too.
            var source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new NotSupportedException("Instantiate of " + original);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            building.Push(null);
            GameObject copy;
            try { copy = CopyTree(source, map); }
            finally { building.Pop(); }
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, pair.Value, typeof(Component), map);
            var scene = ActiveScene();
            copy.scene = scene;
            scene.roots.Add(copy);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = copy;
            foreach (var c in source.components)
            {
                if (c is Transform)
                {
                    if (c is RectTransform) copy.AddComponent(typeof(RectTransform));
                    map[c] = copy.transform;
                    continue;
                }
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.scene = null;
                cc.transform.parentT = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            if (!source.activeSelf) copy.SetActive(false);
            return copy;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && CopyValue(f.GetValue(from), map, out var v)) f.SetValue(to, v);
        }

        static bool CopyValue(object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            switch (value)
            {
                case null: case string _: return true;
                case Object o: copy = map.TryGetValue(o, out var m) ? m : o; return true;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) if (CopyValue(a.GetValue(i), map, out var e)) arr.SetValue(e, i);
                    copy = arr;
                    return true;
                case IList list when value.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) if (CopyValue(item, map, out var e)) l.Add(e);
                    copy = l;
                    return true;
            }
            var type = value.GetType();
            if (type.IsValueType) return true;
            if (!type.IsSerializable) return false;
            copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, typeof(object), map);
            return true;
        }

        //
        // Destroy and scene loads take effect at the end of the frame.
        //
        internal static void Destroy(Object obj)
        {
            // Any Object that is neither a GameObject nor a Component is silently ignored, unlike
            // Unity's Destroy, which also destroys objects such as a ScriptableObject or Texture2D
            // made at run time.
            if ((obj is GameObject || obj is Component) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void Kill(GameObject g)
        {
            if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
            else g.scene?.roots.Remove(g);
            foreach (var t in Tree(g).ToList())
            {
                t.destroyed = true;
                foreach (var c in t.components) KillComponent(c);
            }
        }

        static void KillComponent(Component c)
        {
            // Destroyed scripts get no OnDisable or OnDestroy call here, unlike Unity, which sends
            // OnDisable to enabled scripts and OnDestroy to those whose object has been active.
            c.destroyed = true;
            if (!(c is MonoBehaviour b)) return;
            behaviours.Remove(b);
            foreach (var co in coroutines.Where(co => ReferenceEquals(co.owner, b))) co.done = true;
            invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
        }

        internal static void QueueLoad(string name, bool additive)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not one of the built scenes");
                return;
            }
            loadQueue.Add((name, additive));
        }

        static void LoadNow(string name, bool additive)
        {
            if (!additive)
            {
                foreach (var s in scenes.Where(s => s != keep).ToList())
                {
                    foreach (var r in s.roots.ToList()) Kill(r);
                    scenes.Remove(s);
                }
            }
            var slot = new SceneSlot { name = name };
            scenes.Add(slot);
            building.Push(slot);
            try { builders[name](); }
            finally { building.Pop(); }
            slot.loaded = true;
            foreach (var r in slot.roots.ToList()) Activate(r);
        }

        //
        // The frame loop.
        //
        public static void RunFrame()
        {
            frame++;
            time += FrameStep;
            RunStarts();
            while (fixedTime + FixedStep <= time + 1e-9)
            {
                fixedTime += FixedStep;
                inFixed = true;
                foreach (var b in Running()) if (b.started) Call(b, "FixedUpdate");
                Physics2D.Step(FixedStep);
                inFixed = false;
            }
            foreach (var b in Running()) if (b.started) Call(b, "Update");
            foreach (var i in invokes.ToList())
            {
                if (i.at > time || !invokes.Remove(i)) continue;
                if (i.owner) Call(i.owner, i.method);
            }
            RunCoroutines(false);
            RunCoroutines(true);
            while (destroyQueue.Count > 0 || loadQueue.Count > 0)
            {
                var dead = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in dead)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject g) Kill(g);
                    else if (o is Component c) { c.gameObject.RemoveComponent(c); KillComponent(c); }
                }
                var loads = loadQueue.ToList();
                loadQueue.Clear();
                foreach (var (name, additive) in loads) LoadNow(name, additive);
            }
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            double end = time + seconds - 1e-9;
            while (time < end && !QuitRequested) RunFrame();
        }

        static List<MonoBehaviour> Running() =>
            behaviours.Where(b => !b.destroyed && b.isActiveAndEnabled && IsLive(b.gameObject)).ToList();

        static void RunStarts()
        {
            for (var pending = Running().Where(b => !b.started).ToList(); pending.Count > 0; pending = Running().Where(b => !b.started).ToList())
                foreach (var b in pending)
                {
                    if (b.started) continue;
                    b.started = true;
                    Call(b, "Start");
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c != null) c.done = true;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waiting = top.Current;
                c.frameQueued = frame;
                if (c.waiting is WaitForSeconds w) c.resumeAt = time + w.seconds;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !c.owner) { c.done = true; continue; }
                bool ready = endOfFrame
                    ? c.waiting is WaitForEndOfFrame
                    : c.waiting switch
                    {
                        WaitForEndOfFrame _ => false,
                        WaitForSeconds _ => time >= c.resumeAt - 1e-9,
                        _ => c.frameQueued < frame,
                    };
                if (ready) Step(c);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, time + delay));

        //
        // Messages to scripts, by name as the engine sends them.
        //
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            return methods[(type, name, argCount)] = m;
        }

        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var m = FindMethod(b.GetType(), name, args.Length);
            if (m == null) return;
            // A message method returning IEnumerator, such as an IEnumerator Start, only builds
            // its iterator here and never runs it; Unity runs such a Start as a coroutine.
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>Calls the named method on every script of the object, as SendMessage does.</summary>
        public static void SendMessage(GameObject g, string name, params object[] args)
        {
            // A message that no script receives is silently skipped, unlike Unity's SendMessage,
            // which by default logs an error when there is no receiver.
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, name, args);
        }

    }
}
