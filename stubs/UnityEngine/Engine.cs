// Stand-in for the game engine's runtime (UnityEngine): the player loop, time, input, physics,
// application, player preferences, resources and logging. Engine is the stand-in's own API for a
// host program and tests; the scripts never call it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<Tuple<float, MonoBehaviour, string>> sInvokes = new List<Tuple<float, MonoBehaviour, string>>();
        private static HashSet<Tuple<Collider, Collider>> sContacts = new HashSet<Tuple<Collider, Collider>>();

        internal static void Schedule(MonoBehaviour target, string methodName, float time)
        {
            sInvokes.Add(Tuple.Create(Time.time + time, target, methodName));
        }

        // One frame: Start, FixedUpdate, trigger events, Update, due Invokes; then time moves on.
        public static void Step()
        {
            foreach (Behaviour b in Running())
                if (!b.mStarted) { b.mStarted = true; b.Send("Start", null); }
            foreach (Behaviour b in Running()) b.Send("FixedUpdate", null);
            Triggers();
            foreach (Behaviour b in Running()) b.Send("Update", null);
            foreach (var due in sInvokes.Where(i => i.Item1 <= Time.time).ToList())
            {
                sInvokes.Remove(due);
                if (due.Item2) due.Item2.Send(due.Item3, null);
            }
            Time.time += Time.deltaTime;
        }

        // Runs steps for the given seconds, or until the application quits.
        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds - Time.deltaTime / 2; Time.time < end && !Application.isQuitting; ) Step();
        }

        // Unloads the scene and starts the clock, the input and the application afresh.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.sAll.ToList()) { go.mDestroyed = true; go.mComponents.ForEach(c => c.mDestroyed = true); }
            GameObject.sAll.Clear();
            sInvokes.Clear();
            sContacts.Clear();
            Time.time = 0;
            Input.mouseDown = false;
            Application.isQuitting = false;
        }

        internal static List<T> Live<T>() where T : Object
        {
            return GameObject.sAll.Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents).OfType<T>().ToList();
        }

        private static IEnumerable<Behaviour> Running()
        {
            return Live<Behaviour>().Where(b => b.mEnabled && b.mAwake).ToList();
        }

        private static void Triggers()
        {
            List<Collider> colliders = Live<Collider>().Where(c => c.enabled).ToList();
            var contacts = new HashSet<Tuple<Collider, Collider>>();
            // isTrigger is never checked. Any overlap between a collider on an object with a
            // Rigidbody and another enabled collider sends trigger messages, whereas Unity sends
            // them only when one of the two is a trigger.
            foreach (Collider a in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (Collider b in colliders)
                    if (a != b && !contacts.Contains(Tuple.Create(b, a)) && a.bounds.Intersects(b.bounds))
                        contacts.Add(Tuple.Create(a, b));
            foreach (var pair in contacts)
                Touch(pair, sContacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in sContacts.Where(p => !contacts.Contains(p) && p.Item1 && p.Item2).ToList())
                Touch(pair, "OnTriggerExit");
            sContacts = contacts;
        }

        private static void Touch(Tuple<Collider, Collider> pair, string message)
        {
            if (pair.Item1 && pair.Item2) pair.Item1.gameObject.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
            if (pair.Item1 && pair.Item2) pair.Item2.gameObject.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Always 0.02 s, and Step runs FixedUpdate exactly once per frame. In Unity deltaTime
        /// varies by frame, and FixedUpdate can run zero or several times per frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        // Set by the host: the state of the left mouse button and the pointer in screen pixels.
        public static bool mouseDown;
        public static Vector3 mousePosition;

        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
        public static int touchCount { get { return 0; } }
        /// <summary>
        /// Gives the pointer for any index, where Unity throws for an index outside the current
        /// touches.
        /// </summary>
        public static Touch GetTouch(int index) { return new Touch { position = mousePosition }; }
    }

    public static class GUIUtility
    {
        public static int hotControl;
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }

    public static class LayerMask
    {
        private static readonly string[] sLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Blocks" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(sLayers, layerName); }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, ~0);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (Collider c in Engine.Live<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float distance;
                if (c.bounds.IntersectRay(ray, out distance) && distance > 0 && distance <= hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance) };
            }
            return hitInfo.collider != null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        private static string sDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static bool isQuitting { get; internal set; }

        public static string persistentDataPath
        {
            get { return sDataPath; }
            set { sDataPath = value; PlayerPrefs.Unload(); }
        }

        public static void Quit()
        {
            foreach (Behaviour b in GameObject.sAll.SelectMany(g => g.mComponents).OfType<Behaviour>().ToList())
                b.Send("OnApplicationQuit", null);
            isQuitting = true;
        }

        public static void LoadLevelAdditive(string name)
        {
            // Only prints the name; unlike Unity, no scene is loaded.
            Console.WriteLine("LoadLevelAdditive: " + name);
        }
    }

    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store sStore;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Store Values
        {
            get
            {
                if (sStore == null)
                    sStore = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return sStore;
            }
        }

        internal static void Unload() { sStore = null; }

        public static bool HasKey(string key) { return Values.Ints.ContainsKey(key) || Values.Floats.ContainsKey(key) || Values.Strings.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue) { int v; return Values.Ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { float v; return Values.Floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue) { string v; return Values.Strings.TryGetValue(key, out v) ? v : defaultValue; }

        public static void SetInt(string key, int value) { Remove(key); Values.Ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Values.Floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Values.Strings[key] = value; }

        /// <summary>
        /// Writes only when called. Quit does not save, whereas Unity writes preferences on
        /// application quit.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        private static void Remove(string key)
        {
            Values.Ints.Remove(key);
            Values.Floats.Remove(key);
            Values.Strings.Remove(key);
        }
    }

    public static class Resources
    {
        // The Resources folder beside the program.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            // Only .wav clips and .xml or .txt text assets are found. Any other type or file gives
            // null, where Unity would load it from the built assets.
            if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
                return new AudioClip(name, File.ReadAllBytes(file + ".wav")) as T;
            foreach (string extension in new[] { ".xml", ".txt" })
                if (typeof(T) == typeof(TextAsset) && File.Exists(file + extension))
                    return new TextAsset(File.ReadAllText(file + extension)) { name = name } as T;
            return null;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }
}
