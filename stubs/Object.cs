// Stand-in for the Unity engine (objects and the scene): only the members that the scripts in src/ call,
// plus the host's own (Host.MarkPrefab). See ../shared/unity-standin.md.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return Alive(a) == Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0); }

        /// <summary>Destroyed at the end of the frame in which t scaled seconds have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj)) Host.destroys.Add(new KeyValuePair<Object, double>(obj, Host.time + t));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Host.Instantiate(original, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        bool m_Active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_Active = value;
            if (value && Host.inFrame) Host.AwakePending();
        }

        /// <summary>Part of a prefab: an asset outside the scene.</summary>
        internal bool isPrefab
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (t.gameObject.prefab) return true;
                }
                return false;
            }
        }

        /// <summary>Active in the scene, not a prefab and not destroyed.</summary>
        internal bool live { get { return activeInHierarchy && !isPrefab; } }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null)
            {
                // As a scene holds them: public arrays start empty, not null.
                foreach (System.Reflection.FieldInfo f in typeof(T).GetFields())
                {
                    if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                Host.pending.Add(m);
                if (Host.inFrame) Host.Wake(new[] { m });
            }
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                T t = c as T;
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>Itself first, then its active descendants.</summary>
        public T GetComponentInChildren<T>() where T : class
        {
            // Unlike Unity, this stub searches the object's own components even when the object is
            // inactive. Unity's GetComponentInChildren without includeInactive gives null for an
            // inactive object.
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                if (child.activeInHierarchy) found = child.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>An active object by name, or by a path of names such as "A/B".</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in Host.objects)
            {
                if (go.name != path[0] || !go.live) continue;
                Transform t = go.transform;
                for (int p = 1; t != null && p < path.Length; p++)
                {
                    Transform next = null;
                    for (int i = 0; next == null && i < t.childCount; i++)
                    {
                        if (t.GetChild(i).name == path[p] && t.GetChild(i).gameObject.activeInHierarchy) next = t.GetChild(i);
                    }
                    t = next;
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Any tag string is accepted here, and a tag that is not defined gives an empty array, so
        /// FindGameObjectWithTag gives null. Unity throws a UnityException for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.FindAll(go => go.tag == tag && go.live).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }

        /// <summary>The engine's own work for this component each frame, after the scripts' Update.</summary>
        internal virtual void EngineUpdate() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation(this, methodName, time, -1)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation(this, methodName, time, repeatRate));
        }

        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.target == this); }
    }
}
