// Stand-in for the Unity engine (not Unity's code): objects, components and the transform
// hierarchy, written from what the game's scripts call. Engine.cs runs their life cycle.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        internal Object Clone() => (Object)MemberwiseClone();

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Instantiate(original, position, rotation);
        public static void DontDestroyOnLoad(Object target) => Engine.keep.Add(((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject);
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag missing from the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.Refresh(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
        public bool CompareTag(string value) => tag == value;

        /// <summary>Calls the named method on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // An object with no behaviour holding the method is skipped silently. Unity's
            // SendMessage by default logs an error for a message nobody receives.
            foreach (var behaviour in GetComponents<MonoBehaviour>()) Engine.Call(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() where T : Component => gameObject.GetComponents<T>();
        public bool CompareTag(string value) => gameObject.CompareTag(value);

        public T GetComponentInParent<T>() where T : Component
        {
            for (var t = transform; t is not null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found is not null) return found;
            }
            return null;
        }
    }

    /// <summary>A child keeps its offset from its parent; rotation does not carry to children.</summary>
    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            // World position is just the sum of the ancestors' offsets, with no scale, which Unity
            // would also apply.
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent)
        {
            var keep = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = keep;
        }

        public Transform root => parent is null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children match, by exact name. Unity's Transform.Find also accepts a
        /// slash-separated path such as a/b.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set { on = value; if (this is MonoBehaviour behaviour) Engine.Refresh(behaviour); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName, null));
        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));
        public static void print(object message) => Debug.Log(message);

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName, null);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
