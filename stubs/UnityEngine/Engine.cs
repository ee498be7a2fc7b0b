// Stand-in for the Unity engine's player loop (not Unity's code). Engine is the host's side: the
// example and the tests register scene builders, load scenes, step time and press keys through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The build settings: a builder for each build index.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        /// <summary>Every line written with Debug.Log.</summary>
        public static readonly List<string> log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> keep = new HashSet<GameObject>();
        internal static int activeScene = -1, pendingScene = -1;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool holding, inFrame;
        static int frame;
        static double time, fixedTime;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public double at; public int frame; }

        public static void PressKey(KeyCode key) => keysPressed.Add(key);

        /// <summary>Runs frames of 0.02 s of unscaled time.</summary>
        public static void Step(float seconds)
        {
            // For example, 2.1 s gives 105 frames, while a request below 0.01 s rounds to 0 and
            // runs none.
            for (int n = (int)Math.Round(seconds / 0.02); n > 0; n--) Frame();
        }

        public static void Reset()
        {
            keep.Clear();
            KillRoots();
            routines.Clear(); doomed.Clear(); scenes.Clear(); log.Clear();
            keysPressed.Clear(); keysDown.Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            time = fixedTime = 0;
            frame = 0;
            activeScene = pendingScene = -1;
        }

        static void Frame()
        {
            inFrame = true;
            frame++;
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            if (pendingScene >= 0) Load();
            Time.deltaTime = 0.02f * Time.timeScale;
            time += 0.02 * Time.timeScale;
            // FixedUpdate can reach a behaviour before its Start, since Start runs after this loop
            // here. Unity calls Start before an object's first FixedUpdate.
            for (fixedTime += 0.02 * Time.timeScale; fixedTime >= 0.02 - 1e-9; fixedTime -= 0.02) Send("FixedUpdate", false);
            foreach (var b in Behaviours())
            {
                if (!b.live || b.started) continue;
                b.started = true;
                Call(b, "Start", null);
            }
            Send("Update", true);
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.frame <= frame && r.at <= time + 1e-6) Advance(r);
            Send("LateUpdate", true);
            inFrame = false;
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
            keysDown.Clear();
        }

        /// <summary>Destroys every root object not kept across loads.</summary>
        static void KillRoots()
        {
            foreach (var root in objects.Where(o => o.transform.parent is null && !keep.Contains(o)).ToList()) Kill(root);
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Send(string message, bool afterStart)
        {
            foreach (var b in Behaviours())
                if (b.live && (b.started || !afterStart)) Call(b, message, null);
        }

        /// <summary>A load destroys the scene's roots, then builds the next with Awake and OnEnable
        /// held until the builder is done.</summary>
        static void Load()
        {
            int index = pendingScene;
            pendingScene = -1;
            KillRoots();
            activeScene = index;
            holding = true;
            try { scenes[index](); }
            finally { holding = false; }
            foreach (var b in Behaviours()) Refresh(b);
        }

        /// <summary>Calls a method found by name (looked up once per type), public or not, passing value when it takes one.
        /// As in Unity, an exception it throws is logged and the frame goes on.</summary>
        internal static object Call(object target, string name, object value)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name);
            if (method == null) return null;
            try { return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        static void LogException(Exception e) => Debug.Log("Exception: " + e.GetType().Name + ": " + e.Message + " at " + e.TargetSite?.DeclaringType?.Name);

        /// <summary>Brings a behaviour in line with its object's state: Awake when first active,
        /// OnEnable/OnDisable as it goes live or not; an inactive object's coroutines stop.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (holding || b.destroyed) return;
            if (!b.gameObject.activeInHierarchy) routines.RemoveAll(r => r.owner == b);
            else if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            bool live = b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
            if (live == b.live) return;
            b.live = live;
            Call(b, live ? "OnEnable" : "OnDisable", null);
        }

        internal static void Refresh(GameObject go)
        {
            foreach (var b in go.GetComponents<MonoBehaviour>()) Refresh(b);
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body) => Advance(new Routine { owner = owner, body = body });

        static void Advance(Routine r)
        {
            routines.Remove(r);
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { LogException(e); return; }
            // Any yielded value other than WaitForSeconds, including a nested IEnumerator, waits
            // just one frame here. Unity instead runs a nested routine to its end first.
            if (!more || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) return;
            r.at = time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
            r.frame = frame + 1;
            routines.Add(r);
        }

        internal static void Destroy(Object target)
        {
            if (target is null || target.destroyed) return;
            // Outside a frame, as in a scene builder or a test, the object goes at once. Unity
            // always delays Destroy until after the current Update loop.
            if (inFrame) doomed.Add(target);
            else Kill(target);
        }

        static void Kill(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
                foreach (var component in go.components.ToList()) Kill(component);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                keep.Remove(go);
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour b)
                {
                    routines.RemoveAll(r => r.owner == b);
                    // Only OnDisable is called. OnDestroy, which Unity sends to a destroyed
                    // behaviour, is never sent here.
                    if (b.live) { b.live = false; Call(b, "OnDisable", null); }
                }
                if (!(component is Transform)) component.gameObject.components.Remove(component);
            }
            target.destroyed = true;
        }

        /// <summary>Copies the whole hierarchy; fields that point inside it point at the copies.</summary>
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            bool wasHolding = holding;
            holding = true;
            var clone = Copy(source.transform, null, copies);
            holding = wasHolding;
            // MemberwiseClone copies every field, including private and unserialized ones, and
            // only Object fields and Object[] arrays are remapped. A List stays shared with the
            // template, whereas Unity builds its copy through serialization.
            foreach (var component in copies.Values.OfType<Component>().Where(c => !(c is Transform))) Remap(component, copies);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Refresh(clone);
            return (T)copies[original];
        }

        static GameObject Copy(Transform source, Transform parent, Dictionary<Object, Object> copies)
        {
            var go = new GameObject(source.name) { tag = source.gameObject.tag, activeSelf = source.gameObject.activeSelf };
            go.transform.SetParent(parent);
            go.transform.localPosition = source.localPosition;
            go.transform.rotation = source.rotation;
            copies[source.gameObject] = go;
            copies[source] = go.transform;
            foreach (var component in source.gameObject.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)component.Clone();
                copy.gameObject = go;
                if (copy is MonoBehaviour b) b.awoken = b.live = b.started = false;
                go.components.Add(copy);
                copies[component] = copy;
            }
            foreach (var child in source.children) Copy(child, go.transform, copies);
            return go;
        }

        static void Remap(Component component, Dictionary<Object, Object> copies)
        {
            for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(component);
                    if (value is Object o && copies.TryGetValue(o, out var copy)) field.SetValue(component, copy);
                    else if (value is Object[] array)
                    {
                        var mapped = (Object[])array.Clone();
                        for (int i = 0; i < mapped.Length; i++)
                            if (mapped[i] is not null && copies.TryGetValue(mapped[i], out var item)) mapped[i] = item;
                        field.SetValue(component, mapped);
                    }
                }
        }
    }
}
