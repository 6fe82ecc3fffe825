// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): only the members that src/ calls, plus the engine's frame loop.
// Not Unity's code: written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        /// <summary>
        /// Unlike Unity's Vector3.Lerp, t is not clamped to 0..1 here, so t = 1.5 goes past b.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    /// <summary>A rotation kept as its Euler angles, all the scripts set.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        /// <summary>
        /// The angles are kept as given; Unity's eulerAngles reads back in 0..360, so a line aimed
        /// straight down shows -90 here where Unity gives 270.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI, Rad2Deg = 180 / PI;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Fixed here, unlike Unity, where frame lengths vary.
        /// </summary>
        public static readonly float deltaTime = 1f / 60;
    }

    public static class Screen
    {
        public static readonly int width = 1920, height = 1080;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool held, down, up;
        internal static float scroll;
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;
        /// <summary>
        /// Only the left button exists here; any other button reads as never pressed.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static bool visible = true;
        internal static Texture2D texture;
        /// <summary>
        /// The hotspot and mode are ignored; only the texture is recorded.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public static class Application
    {
        internal static bool quit;
        private static string _dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

        public static string persistentDataPath
        {
            // Unlike Unity, this path can be set, and reading it creates the folder.
            get { Directory.CreateDirectory(_dataPath); return _dataPath; }
            set { _dataPath = value; }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void Quit()
        {
            Console.WriteLine("quit");
            quit = true;
        }
    }

    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Deep-copies the object and its children; fields and listeners that pointed inside the
        /// original point at the copy's own counterparts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.parent = parent;
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o && map.ContainsKey(o))
                        {
                            f.SetValue(c, map[o]);
                        }
                        else if (v is Object[] a)
                        {
                            var b = (Object[])a.Clone();
                            for (int i = 0; i < b.Length; i++)
                            {
                                b[i] = b[i] != null && map.ContainsKey(b[i]) ? map[b[i]] : b[i];
                            }
                            f.SetValue(c, b);
                        }
                        else if (v is UnityEvent e)
                        {
                            var n = new UnityEvent();
                            foreach (UnityAction l in e.listeners)
                            {
                                n.AddListener(l.Target is Object lo && map.ContainsKey(lo) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map[lo], l.Method) : l);
                            }
                            f.SetValue(c, n);
                        }
                    }
                }
            }
            return copy;
        }

        private static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)original.MemberwiseClone();
            copy.components = new List<Component>();
            map[original] = copy;
            foreach (Component c in original.components)
            {
                // Every field is copied shallowly, so copies share lists and other references;
                // Unity's Instantiate copies only serialized fields and leaves the rest at their
                // initial values.
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            copy.transform.children = new List<Transform>();
            copy.transform._parent = null;
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Doomed.Add((GameObject)obj);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, so Show can cast any transform; Unity gives
            // a plain Transform unless a RectTransform is asked for.
            AddComponent<RectTransform>();
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : Engine.Roots.Contains(this));

        internal bool inScene => transform.parent != null ? transform.parent.gameObject.inScene : Engine.Roots.Contains(this);

        public Transform transform => (Transform)components[0];

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Coroutines stop when their object leaves the active hierarchy.
            Engine.Timers.RemoveAll(t => t.routine != null && !t.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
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
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        internal Transform _parent;

        public Transform parent
        {
            get => _parent;
            set
            {
                // localPosition is left unchanged; Unity's parent setter keeps the world position
                // and changes the local one.
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children match by name; Unity's Transform.Find also follows paths with '/'.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal object Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        /// <summary>Runs the coroutine at once up to its first yield.</summary>
        public void StartCoroutine(string methodName) => Engine.Step(this, (IEnumerator)Call(methodName));

        public void Invoke(string methodName, float time) => Engine.Timers.Add(new Engine.Timer { owner = this, method = methodName, due = Time.time + time });
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Collider2D : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        private float _alpha = 1;

        public float alpha
        {
            get => _alpha;
            set => _alpha = Mathf.Clamp01(value);
        }
    }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class AudioClip : Object { }

    /// <summary>The speaker: prints what it plays.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    /// <summary>The art is missing: every load gives a blank placeholder named after its path.</summary>
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            var o = (Object)Activator.CreateInstance(systemTypeInstance);
            o.name = path;
            return o;
        }
    }

    /// <summary>The frame loop: Awake, Start, Update, then due coroutines and invokes, then destroys.</summary>
    internal static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string method;
            public float due;
        }

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Timer> Timers = new List<Timer>();
        internal static readonly List<GameObject> Doomed = new List<GameObject>();

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime / 2;
                Timers.Add(new Timer { owner = owner, routine = routine, due = Time.time + wait });
            }
        }

        private static void Collect(Transform t, List<MonoBehaviour> list)
        {
            if (t.gameObject.activeSelf)
            {
                list.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
                t.children.ForEach(c => Collect(c, list));
            }
        }

        internal static void Frame()
        {
            Time.time += Time.deltaTime;
            var all = new List<MonoBehaviour>();
            Roots.ForEach(r => Collect(r.transform, all));
            foreach (MonoBehaviour b in all.Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Call("Awake");
            }
            foreach (MonoBehaviour b in all.Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in all.Where(b => b.enabled && b.gameObject.activeInHierarchy))
            {
                b.Call("Update");
            }
            foreach (Timer t in Timers.Where(t => t.due <= Time.time).ToList())
            {
                if (Timers.Remove(t))
                {
                    if (t.method != null)
                    {
                        t.owner.Call(t.method);
                    }
                    else
                    {
                        Step(t.owner, t.routine);
                    }
                }
            }
            Doomed.ForEach(g => g.transform.parent = null);
            Doomed.Clear();
            Timers.RemoveAll(t => !t.owner.gameObject.inScene);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        private Sprite _override;
        public bool raycastTarget = true;

        public Sprite overrideSprite
        {
            get => _override ?? sprite;
            set => _override = value;
        }

        /// <summary>A blank placeholder is 100 x 100.</summary>
        public void SetNativeSize() => ((RectTransform)transform).sizeDelta = new Vector2(100, 100);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
