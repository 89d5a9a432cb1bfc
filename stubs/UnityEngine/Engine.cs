// Stand-in for the Unity player: the scene, its frames, input, physics, level loading and
// PlayerPrefs, with a text print in place of a renderer. The host (example/) hands it the scene
// builders and the keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The host's part: builds the scene of a build index.</summary>
        public static Action<int> buildScene;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> removals = new List<GameObject>();
        internal static long frame;
        internal static int? pendingLevel;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<GameObject> Live() => objects.Where(go => go.inScene);

        /// <summary>Starts afresh at the scene of this index, time 0.</summary>
        public static void Start(int index)
        {
            foreach (var go in objects)
                Remove(go);
            objects = new List<GameObject>();
            removals.Clear();
            touching.Clear();
            frame = 0;
            pendingLevel = index;
            LoadPending();
        }

        /// <summary>Takes the object and its children out of the scene: a prefab.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.inScene = false;
            foreach (var child in go.transform.children)
                MakePrefab(child.gameObject);
        }

        /// <summary>One frame: Start, Update, trigger messages, removals, a pending level load.</summary>
        public static void Frame(params KeyCode[] keys)
        {
            Input.keys = new HashSet<KeyCode>(keys);
            var behaviours = Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in behaviours)
                Send(b, "Update");
            Triggers();
            foreach (var go in removals)
                Remove(go);
            removals.Clear();
            objects.RemoveAll(go => go.destroyed);
            LoadPending();
            Input.keys.Clear();
            frame++;
        }

        static void LoadPending()
        {
            if (pendingLevel is not int index)
                return;
            pendingLevel = null;
            foreach (var go in objects.Where(go => !Root(go).kept))
                Remove(go);
            objects.RemoveAll(go => go.destroyed);
            Application.loadedLevel = index;
            int kept = objects.Count;
            buildScene(index);
            foreach (var go in objects.Skip(kept).Where(go => go.inScene))
                Awake(go);
        }

        static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
                c.destroyed = true;
            foreach (var child in go.transform.children)
                Remove(child.gameObject);
        }

        static void Send(Component target, string message, params object[] args)
        {
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
        }

        /// <summary>A scene object joins: a source set to play on awake starts playing.</summary>
        internal static void Awake(GameObject go)
        {
            foreach (var source in go.components.OfType<AudioSource>().Where(s => s.playOnAwake))
                source.Play();
        }

        static void Triggers()
        {
            var boxes = Live().Select(go => go.GetComponent<BoxCollider>()).Where(b => b != null && b.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (!(a.isTrigger || b.isTrigger) || !Box.Of(a).Overlaps(Box.Of(b)))
                        continue;
                    now.Add((a, b));
                    string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Send(m, message, b);
                    foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Send(m, message, a);
                }
            touching = now;
        }

        /// <summary>What a player would see and hear now.</summary>
        public static string Screen()
        {
            var s = new StringBuilder($"-- level {Application.loadedLevel}, {Time.time:F2}s\n");
            foreach (var go in Live())
            {
                var t = go.transform;
                var camera = go.GetComponent<Camera>();
                if (camera != null)
                    s.Append($"camera {go.name} background {camera.backgroundColor}\n");
                var sprite = go.GetComponent<SpriteRenderer>();
                if (sprite != null)
                    s.Append($"sprite {go.name} at ({t.position.x:F2}, {t.position.y:F2}) rot {t.eulerAngles.z:F0} scale ({t.lossyScale.x:F2}, {t.lossyScale.y:F2}) {sprite.color}\n");
                var text = go.GetComponent<UI.Text>();
                if (text != null)
                    s.Append($"text {go.name} \"{text.text}\"\n");
                var source = go.GetComponent<AudioSource>();
                if (source != null && source.isPlaying)
                    s.Append($"sound {go.name} volume {source.volume:F2}\n");
            }
            return s.ToString();
        }
    }

    /// <summary>A box collider in the world, on the xy plane: centre, unit axes, half sizes.</summary>
    struct Box
    {
        Vector3 c, u, v;
        float hu, hv;

        public static Box Of(BoxCollider b)
        {
            var t = b.transform;
            Vector3 s = t.lossyScale;
            return new Box { c = t.TransformPoint(b.center), u = t.right, v = t.up, hu = Math.Abs(s.x * b.size.x) / 2, hv = Math.Abs(s.y * b.size.y) / 2 };
        }

        float Reach(Vector3 axis) => hu * Math.Abs(Vector3.Dot(u, axis)) + hv * Math.Abs(Vector3.Dot(v, axis));

        public bool Overlaps(Box o)
        {
            foreach (var axis in new[] { u, v, o.u, o.v })
                if (Math.Abs(Vector3.Dot(o.c - c, axis)) > Reach(axis) + o.Reach(axis))
                    return false;
            return true;
        }

        /// <summary>Where a ray first enters the box; a box that holds the origin is not hit.</summary>
        public bool Ray(Vector3 origin, Vector3 dir, out float distance)
        {
            const float edge = 1e-4f;
            distance = 0;
            Vector3 rel = origin - c;
            if (Math.Abs(Vector3.Dot(rel, u)) <= hu + edge && Math.Abs(Vector3.Dot(rel, v)) <= hv + edge)
                return false;
            float near = 0, far = float.PositiveInfinity;
            foreach (var (axis, half) in new[] { (u, hu), (v, hv) })
            {
                float p = Vector3.Dot(rel, axis), d = Vector3.Dot(dir, axis);
                if (Math.Abs(d) < 1e-9f)
                {
                    if (Math.Abs(p) > half)
                        return false;
                    continue;
                }
                float t1 = (-half - p) / d, t2 = (half - p) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                    return false;
            }
            distance = near;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled, non-trigger box collider of the scene along the ray.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float length = (float)Math.Sqrt(Vector3.Dot(direction, direction)), best = float.PositiveInfinity;
            Vector3 dir = direction * (1 / length);
            foreach (var box in Engine.Live().Select(go => go.GetComponent<BoxCollider>()).Where(b => b != null && b.enabled && !b.isTrigger))
                if (Box.Of(box).Ray(origin, dir, out float distance) && distance < best)
                {
                    best = distance;
                    hitInfo = new RaycastHit { point = origin + dir * distance, transform = box.transform };
                }
            return best < float.PositiveInfinity;
        }
    }

    public static class Time
    {
        /// <summary>Each frame is one fixed step.</summary>
        public static float deltaTime => 0.02f;
        public static float time => (float)(Engine.frame * (double)deltaTime);
    }

    public enum KeyCode { Space, Return, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow }

    /// <summary>The host presses keys for one frame, so a key is down and held in that frame only.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>At the end of the frame every object not kept goes and the host builds the scene.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
    }

    /// <summary>Kept in a file, so a best score outlives the program.</summary>
    public static class PlayerPrefs
    {
        /// <summary>The file the values are kept in; the host or a test may point it elsewhere.</summary>
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;
        static string loadedFrom;

        static Dictionary<string, int> Values()
        {
            if (values == null || loadedFrom != path)
            {
                loadedFrom = path;
                values = File.Exists(path)
                    ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
            return values;
        }

        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static int GetInt(string key) => Values().TryGetValue(key, out int v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(path, values.Select(p => $"{p.Key}={p.Value}"));
        }
    }
}
