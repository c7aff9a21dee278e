// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms,
// with Unity's rules for destroyed objects comparing equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Game objects hold their components in a list whose first slot is the Transform, replaced in
    /// place when a RectTransform is added. They register in Engine.s_Objects and tell Engine of
    /// activation, enabling and added components. Destroyed objects keep existing, flagged, and
    /// compare equal to null.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int s_NextId;
        readonly int m_InstanceId = ++s_NextId;
        internal bool m_Destroyed;
        string m_Name;

        public virtual string name { get => m_Name; set => m_Name = value; }

        static bool IsNull(Object o) => o is null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && m_Destroyed;
        public override int GetHashCode() => m_InstanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Does nothing here; Unity keeps the target's root object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type, false).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Engine.s_Objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => (Transform)m_Components[0];
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.Activate(this);
        }

        public Component AddComponent(Type type)
        {
            if (m_Components.Count > 0 && typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transform)) return transform;
                var rect = (Transform)Activator.CreateInstance(type, true);   // RectTransform replaces Transform
                rect.m_GameObject = this;
                transform.MoveTo(rect);
                m_Components[0] = rect;
                return rect;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_Components.Count > 1) Engine.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Engine.Hierarchy(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (var c in m_Components.OfType<MonoBehaviour>().ToList())
                found |= Engine.Invoke(c, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Engine.s_Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public override string name { get => m_GameObject?.name; set => m_GameObject.name = value; }

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => m_GameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; Engine.Refresh(this as MonoBehaviour); }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_OnEnabled, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        /// <summary>
        /// Returns the angles as they were set. Unity's getter normalises them to 0–360, so a set
        /// -90 reads back as 270 there but -90 here.
        /// </summary>
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            // Adds only the parents' positions, ignoring their rotation and scale, which Unity
            // applies. A child at (1, 0, 0) under a parent at (5, 0, 0) scaled by 2 is at (6, 0,
            // 0) here and at (7, 0, 0) in Unity.
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position;
        }
        /// <summary>
        /// The local rotation itself; Unity's world rotation also includes every parent's rotation.
        /// </summary>
        public Quaternion rotation { get => m_LocalRotation; set => m_LocalRotation = value; }

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var world = position;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (worldPositionStays) position = world;
            Engine.Activate(gameObject);
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.m_Children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        internal void MoveTo(Transform other)
        {
            other.m_LocalPosition = m_LocalPosition; other.m_LocalRotation = m_LocalRotation; other.m_LocalScale = m_LocalScale;
            other.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = other;
            foreach (var c in m_Children) { c.m_Parent = other; other.m_Children.Add(c); }
            m_Children.Clear();
            m_Destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta, anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f), offsetMin, offsetMax;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public class Collider : Component { public bool enabled = true; }
    public class MeshCollider : Collider { }

    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
