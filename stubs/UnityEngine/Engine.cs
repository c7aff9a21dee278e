// Stand-in for the Unity engine's player loop: lifecycle messages found by name at any visibility,
// frames, coroutines and yield instructions, destruction, Instantiate and scene loading.
// Engine is this stand-in's own entry point for the host (the player and the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_End;
        public WaitForSecondsRealtime(float time) { m_End = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < m_End;
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        /// <summary>
        /// Progress is only 0 or 1 here, where Unity reports values in between while an operation
        /// runs.
        /// </summary>
        public virtual float progress => isDone ? 1f : 0f;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Func<bool> m_Wait;
        internal bool m_Done;
    }

    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static int s_Loading;

        /// <summary>Web-root setting: an https URL (and an S3 bucket) is served from the folder of this
        /// root named after its host; a host without a folder is unreachable. From WEB_ROOT by default.</summary>
        public static string WebRoot = Environment.GetEnvironmentVariable("WEB_ROOT");

        /// <summary>Runs one frame of dt seconds: Start, Update, coroutines.</summary>
        public static void Tick(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            foreach (var b in Behaviours().Where(b => b.m_OnEnabled && !b.m_Started).ToList())
            {
                b.m_Started = true;
                Invoke(b, "Start", null);
            }
            // No FixedUpdate or LateUpdate is sent here, unlike Unity's player loop, which calls
            // them each frame; a frame is only Start, Update and coroutine steps.
            foreach (var b in Behaviours().Where(b => b.m_Started && b.m_OnEnabled).ToList()) Invoke(b, "Update", null);
            foreach (var c in s_Coroutines.ToList())
                if (!c.m_Done && (c.m_Wait == null || !c.m_Wait())) Step(c);
            s_Coroutines.RemoveAll(c => c.m_Done);
            Input.EndFrame();
        }

        /// <summary>Runs frames of virtual time until the condition holds or the real timeout passes.</summary>
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 10f, float dt = 1f / 30f)
        {
            var end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                Tick(dt);
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0; t < seconds; t += dt) Tick(dt);
        }

        /// <summary>Scene loading: objects made between BeginLoad and EndLoad wake up together at EndLoad,
        /// after empty serialized component and GameObject references are filled with new children.</summary>
        public static void BeginLoad() => s_Loading++;
        public static void EndLoad()
        {
            if (--s_Loading > 0) return;
            foreach (var go in s_Objects.ToList()) foreach (var c in go.m_Components.ToList()) Fill(c, 0);
            foreach (var go in s_Objects.Where(g => g.transform.parent == null).ToList()) Activate(go);
        }

        /// <summary>Destroys every object (OnDisable/OnDestroy sent) and resets time: a new, empty scene.</summary>
        public static void Clear()
        {
            foreach (var go in s_Objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            s_Objects.Clear(); s_Coroutines.Clear();
            Time.Reset();
        }

        internal static IEnumerable<MonoBehaviour> Behaviours() => s_Objects.SelectMany(g => g.m_Components).OfType<MonoBehaviour>().Where(b => !b.m_Destroyed);

        internal static IEnumerable<GameObject> Hierarchy(GameObject go) =>
            new[] { go }.Concat(go.transform.m_Children.ToList().SelectMany(c => Hierarchy(c.gameObject)));

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive) =>
            s_Objects.Where(g => !g.m_Destroyed && (includeInactive || g.activeInHierarchy))
                .SelectMany(g => g.m_Components.Cast<Object>().Prepend(g))
                .Where(o => !o.m_Destroyed && type.IsInstanceOfType(o) && (!(o is Behaviour b) || includeInactive || b.enabled));

        static MethodInfo Find(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return s_Methods[(type, name)] = m;
        }

        /// <summary>Sends a message by name; an exception is logged and the loop goes on, as in Unity.</summary>
        internal static bool Invoke(MonoBehaviour b, string name, object arg)
        {
            var m = Find(b.GetType(), name);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message that returns an IEnumerator is started as a coroutine here, Awake
                // and Update included, where Unity accepts this for Start and some event messages
                // but not for Awake or Update.
                if (r is IEnumerator e && b.isActiveAndEnabled) b.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }

        internal static void Activate(GameObject go)
        {
            if (s_Loading > 0) return;
            foreach (var g in Hierarchy(go).ToList())
            {
                if (g.activeInHierarchy)
                    foreach (var b in g.m_Components.OfType<MonoBehaviour>().Where(b => !b.m_Awoken).ToList())
                    {
                        b.m_Awoken = true;
                        Invoke(b, "Awake", null);
                    }
                foreach (var b in g.m_Components.OfType<MonoBehaviour>().ToList()) Refresh(b);
            }
        }

        internal static void Refresh(MonoBehaviour b)
        {
            if (b == null || s_Loading > 0 || !b.m_Awoken) return;
            bool on = b.isActiveAndEnabled;
            if (on == b.m_OnEnabled) return;
            b.m_OnEnabled = on;
            if (!on && !b.gameObject.activeInHierarchy) StopCoroutines(b);
            Invoke(b, on ? "OnEnable" : "OnDisable", null);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour b && s_Loading == 0 && c.gameObject.activeInHierarchy && !b.m_Destroyed)
            {
                b.m_Awoken = true;
                Invoke(b, "Awake", null);
                Refresh(b);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            // Destroying a Transform here destroys its whole GameObject, where Unity refuses it
            // with an error.
            if (obj is GameObject go)
            {
                foreach (var c in go.transform.m_Children.ToList()) DestroyNow(c.gameObject);
                foreach (var c in go.m_Components.Skip(1).ToList()) DestroyNow(c);
                go.transform.parent?.m_Children.Remove(go.transform);
                go.m_Destroyed = go.transform.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.m_OnEnabled) { b.m_OnEnabled = false; Invoke(b, "OnDisable", null); }
                    StopCoroutines(b);
                    if (b.m_Awoken) Invoke(b, "OnDestroy", null);
                }
                c.m_Destroyed = true;
                c.gameObject?.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        /// <summary>Sends OnApplicationQuit to every behaviour (Application.Quit does this first).</summary>
        internal static void Quit()
        {
            foreach (var b in Behaviours().ToList()) Invoke(b, "OnApplicationQuit", null);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in s_Coroutines.Where(c => c.m_Owner == (object)owner)) c.m_Done = true;
        }

        static void Step(Coroutine c)
        {
            c.m_Wait = null;
            while (!c.m_Done)
            {
                var top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.m_Done = true; return; }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) c.m_Done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: c.m_Stack.Push(nested); continue;
                    case Coroutine other: c.m_Wait = () => !other.m_Done; return;
                    case WaitForSeconds w: { float end = Time.time + w.m_Seconds; c.m_Wait = () => Time.time < end; return; }
                    case AsyncOperation op: c.m_Wait = () => !op.isDone; return;
                    // Any other yielded value, null included, resumes on the next Tick here, so
                    // instructions that Unity resumes at other points of the frame, such as
                    // WaitForFixedUpdate or WaitForEndOfFrame, just wait one frame.
                    default: c.m_Wait = () => false; return;
                }
            }
        }

        // ---- Instantiate: the copy's references into the original's hierarchy point into the copy ----
        internal static Object Instantiate(Object original, Transform parent)
        {
            var source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            BeginLoad();
            var copy = Clone(source, parent, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) CopyFields(pair.Key, pair.Value, map);
            s_Loading--;
            Activate(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map, bool root = true)
        {
            var go = new GameObject(root ? source.name + "(Clone)" : source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            foreach (var c in source.m_Components) map[c] = go.AddComponent(c.GetType());
            CopyFields(source.transform, go.transform, map);
            go.transform.SetParent(parent, false);
            foreach (var child in source.transform.m_Children.ToList()) Clone(child.gameObject, go.transform, map, false);
            return go;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.Contains('<'))
                        yield return f;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Remap(item, map));
                    return copy;
                case object o when o.GetType().IsClass && o.GetType().IsSerializable && !(o is string) && !(o is Delegate):
                    var clone = o.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                        ? Activator.CreateInstance(o.GetType(), true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(o.GetType());
                    foreach (var f in SerializedFields(o.GetType())) f.SetValue(clone, Remap(f.GetValue(o), map));
                    return clone;
                default: return value;
            }
        }

        /// <summary>
        /// Unity leaves an unassigned component or GameObject field null. Here such a field gets a
        /// new child GameObject named after the field, with a RectTransform. A component field also
        /// gets a component of the field's type, whose own empty fields are filled the same way,
        /// down to four levels. Abstract field types stay null.
        /// </summary>
        static void Fill(Component c, int depth)
        {
            if (depth > 3 || c is Transform) return;
            foreach (var f in SerializedFields(c.GetType()))
            {
                var t = f.FieldType;
                if (t.IsAbstract || !(typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) || f.GetValue(c) as Object != null) continue;
                var child = new GameObject(f.Name, typeof(RectTransform));
                child.transform.SetParent(c.transform, false);
                if (t == typeof(GameObject)) { f.SetValue(c, child); continue; }
                var added = child.AddComponent(t);
                f.SetValue(c, added);
                Fill(added, depth + 1);
            }
        }
    }
}
