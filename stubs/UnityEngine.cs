// Stand-in for the Unity engine: only the members that src/, the example host and the tests call.
// Objects live in one list while not destroyed; one scaled clock, advanced by the host, runs
// WaitForSeconds coroutines and InvokeRepeating calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            foreach (Component c in original.GetComponents<Component>())
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>
        /// Unity destroys at the end of the frame and also accepts components. This stub removes
        /// the object at once, and the cast throws for anything but a GameObject.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            gameObject.activeSelf = false;
            GameObject.All.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
                Destroy(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> All = new List<GameObject>();
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            All.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Unlike Unity, a name containing "/" is not read as a path; only a whole-name match
        /// counts.
        /// </summary>
        public static GameObject Find(string name) => All.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Calls the method NAME of every script on this object, private ones too; false when none has it.</summary>
        public bool SendMessage(string methodName, object value = null)
        {
            // Unity's SendMessage returns nothing and by default logs an error when no script has
            // the method. This stub reports that as a bool instead.
            bool found = false;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null)
                    continue;
                found = true;
                method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);
        public Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent = newParent;
            newParent.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Unity returns a Coroutine and resumes after a yield of null on the next frame. Here any
        /// yield other than WaitForSeconds waits for the next Time.Advance.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Time.Resume(this, routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            void Call()
            {
                if (!gameObject.SendMessage(methodName))
                    throw new MissingMethodException(GetType().Name, methodName);
                Time.Schedule(this, repeatRate, Call);
            }
            Time.Schedule(this, time, Call);
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class MeshRenderer : Behaviour { }
    public class Animator : Behaviour { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public record struct Vector3(float x, float y, float z)
    {
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        /// <summary>Degrees, applied Z first, then X, then Y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double h = Math.PI / 360;
            double cx = Math.Cos(x * h), sx = Math.Sin(x * h), cy = Math.Cos(y * h), sy = Math.Sin(y * h), cz = Math.Cos(z * h), sz = Math.Sin(z * h);
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###}, {w:0.###})";
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// Unity keeps these on disk; this stub holds them in memory only, until DeleteAll or the
        /// process ends.
        /// </summary>
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        /// <summary>The screen last asked for; the host opens it and clears this.</summary>
        public static string levelToLoad;
        /// <summary>
        /// Unity would load the scene; this stub only records the name.
        /// </summary>
        public static void LoadLevel(string name) => levelToLoad = name;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        static double now;
        static readonly List<(double due, MonoBehaviour owner, Action action)> queue = new List<(double, MonoBehaviour, Action)>();

        internal static void Schedule(MonoBehaviour owner, float delay, Action action) => queue.Add((now + delay, owner, action));

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                Schedule(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => Resume(owner, routine));
        }

        /// <summary>Runs the clock for that many real seconds; what falls due on the scaled clock runs in order.</summary>
        public static void Advance(double realSeconds)
        {
            while (timeScale > 0 && queue.Count > 0)
            {
                var next = queue.OrderBy(e => e.due).First();
                double needed = Math.Max(0, (next.due - now) / timeScale);
                if (needed > realSeconds)
                    break;
                realSeconds -= needed;
                now = Math.Max(now, next.due);
                queue.Remove(next);
                if (next.owner.gameObject.activeInHierarchy)
                    next.action();
            }
            now += realSeconds * timeScale;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
}
