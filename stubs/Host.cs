// Stand-in for the Unity engine (the frame loop, Time, Random, Input, Debug and attributes). Host is
// the host's side: it runs the frames that Unity would run. See ../shared/unity-standin.md.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;

            public Invocation(MonoBehaviour target, string method, float delay, float repeat)
            {
                this.target = target;
                this.method = method;
                this.repeat = repeat;
                due = time + delay;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static double time, physicsTime;
        internal static bool inFrame;
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        /// <summary>Marks a built object and its children as a prefab: an asset outside the scene that
        /// Instantiate turns into live copies.</summary>
        public static void MarkPrefab(GameObject prefab) { prefab.prefab = true; }

        /// <summary>Runs the given seconds at 60 frames a second.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Step(1f / 60);
        }

        /// <summary>One frame of deltaSeconds of real time.</summary>
        public static void Step(float deltaSeconds)
        {
            inFrame = true;
            // Time.deltaTime is not capped here, so one long Step gives a deltaTime just as long;
            // Unity clamps deltaTime to Time.maximumDeltaTime, which is a third of a second by
            // default.
            Time.deltaTime = deltaSeconds * Time.timeScale;
            time += Time.deltaTime;
            Time.time = (float)time;
            Input.NextFrame();
            AwakePending();
            foreach (MonoBehaviour b in Scripts())
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start", null, false);
                }
            }
            while (physicsTime + Time.fixedDeltaTime <= time + 1e-6)
            {
                physicsTime += Time.fixedDeltaTime;
                Physics.Simulate();
            }
            Each("Update");
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (Object.Alive(c) && go.live) c.EngineUpdate();
                }
            }
            RunInvokes();
            Each("LateUpdate");
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
            {
                if (d.Value > time + 1e-6) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            inFrame = false;
        }

        /// <summary>Clears the scene, time, input, render settings and the nav area.</summary>
        public static void Reset()
        {
            objects.Clear();
            pending.Clear();
            invokes.Clear();
            destroys.Clear();
            time = physicsTime = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Random.seed = Environment.TickCount;
            Input.NextFrame();
            Input.NextFrame(); // the second turn clears the keys that the first made down
            Physics.Clear();
            RenderSettings.Reset();
            RenderTexture.active = null;
        }

        static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
                }
            }
            return all;
        }

        static bool Runs(MonoBehaviour b) { return Object.Alive(b) && b.enabled && b.gameObject.live; }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Scripts())
            {
                if (b.started && Runs(b)) Send(b, message, null, false);
            }
        }

        internal static void AwakePending() { Wake(pending.ToArray()); }

        /// <summary>Awake of those that are now active in the scene; the others wait.</summary>
        internal static void Wake(IEnumerable<MonoBehaviour> scripts)
        {
            foreach (MonoBehaviour m in scripts)
            {
                if (Object.Alive(m) && m.gameObject.live && pending.Remove(m)) Send(m, "Awake", null, false);
            }
        }

        /// <summary>Calls a message by name, public or private. Like Unity, an exception in a script is
        /// logged and the frame goes on.</summary>
        internal static void Send(MonoBehaviour target, string name, object arg, bool mustExist)
        {
            string key = target.GetType().FullName + "." + name + (arg == null ? "" : "/1");
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1)) method = m;
                }
                messages[key] = method;
            }
            if (method == null)
            {
                if (mustExist) Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            try
            {
                method.Invoke(target, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        static void RunInvokes()
        {
            List<Invocation> due = invokes.FindAll(i => i.due <= time + 1e-6);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Invocation i in due)
            {
                if (!Object.Alive(i.target) || i.repeat <= 0) invokes.Remove(i);
                else i.due += i.repeat;
                if (Object.Alive(i.target)) Send(i.target, i.method, null, true);
            }
        }

        static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParentKeepLocal(null);
                DestroyTree(go);
            }
            else if (!(obj is Transform) && Object.Alive(obj))
            {
                Component c = (Component)obj;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children) DestroyTree(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
                if (pair.Value is MonoBehaviour) scripts.Add((MonoBehaviour)pair.Value);
            }
            pending.AddRange(scripts);
            Wake(scripts);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.SetActive(source.activeSelf);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParentKeepLocal(go.transform);
            }
            return go;
        }

        /// <summary>Copies each field; references into the original hierarchy point at their clones.</summary>
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                // Every instance field is copied by reflection, private and non-serialized fields
                // included, so a clone carries the runtime state of its original. Dictionaries are
                // copied too. Unity's Instantiate copies only serialized fields, and leaves the
                // rest at their field initializers.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null) return map.ContainsKey(o) ? map[o] : o;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            System.Collections.IList list = value as System.Collections.IList;
            if (list != null)
            {
                System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is System.Collections.IDictionary) return Activator.CreateInstance(value.GetType(), value);
            return value;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    /// <summary>
    /// The float Range draws from NextDouble, which stays below 1, so max itself is never returned
    /// despite the summary; Unity's float Range can return max.
    /// </summary>
    public static class Random
    {
        static System.Random generator = new System.Random();
        static int m_Seed;

        /// <summary>Setting it reseeds: the same seed gives the same sequence.</summary>
        public static int seed
        {
            get { return m_Seed; }
            set
            {
                m_Seed = value;
                generator = new System.Random(value);
            }
        }

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
    }

    public static class Input
    {
        static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        /// <summary>True in the one frame after Press.</summary>
        public static bool GetKeyDown(string name) { return down.Contains(name); }

        /// <summary>HOST: the player presses the key before the next frame.</summary>
        public static void Press(string name) { pressed.Add(name); }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        internal static void LogError(object message) { Console.Error.WriteLine(message); }

        // There is no renderer: lines are not drawn.
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; Unity's HeaderAttribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }

    /// <summary>
    /// Only int converts to LayerMask here; Unity also converts a LayerMask back to int implicitly.
    /// </summary>
    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }
}

namespace UnityEngine.UI
{
    // The scripts only import this namespace; a type makes it exist.
    class Namespace { }
}
