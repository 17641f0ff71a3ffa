// Stand-in for the Unity engine's frame loop, messages, coroutines, contacts, scene loading and
// resources. The host example and the tests drive it: they register scenes and assets, load a
// scene, run frames and hand in input. A frame is a fixed 1/50 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; }
        static int frames;

        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static List<Object> doomed = new List<Object>();
        static List<Routine> routines = new List<Routine>();
        static List<(string name, Action build)> scenes = new List<(string, Action)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static HashSet<Collider> seen = new HashSet<Collider>();
        static object nextScene;

        public static Action<string> Log = Console.WriteLine;
        public static string sceneName = string.Empty;
        public static int sceneIndex;
        public static bool quit;
        public static Texture2D cursor;
        // What the last frame drew with GUI and GL.
        public static List<string> drawn = new List<string>();

        public static void AddScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
        }

        // Active scene objects, in the order they were made.
        public static List<GameObject> Active() => scene.Where(g => g.activeInHierarchy).ToList();

        public static bool PathMatches(GameObject g, string path)
        {
            Transform t = g.transform;
            foreach (string part in path.Split('/').Reverse())
            {
                if (t is null || t.gameObject.name != part) return false;
                t = t.parent;
            }
            return true;
        }

        public static void Load(object nameOrIndex) => nextScene = nameOrIndex;

        // Replaces the scene now: the old objects are destroyed and the scene's builder runs.
        public static void LoadNow(object nameOrIndex)
        {
            nextScene = null;
            int index = nameOrIndex is int i ? i : scenes.FindIndex(s => s.name == (string)nameOrIndex);
            if (index < 0 || index >= scenes.Count)
            {
                Log("Scene '" + nameOrIndex + "' couldn't be loaded");
                return;
            }
            foreach (GameObject g in scene) Kill(g);
            scene.Clear();
            pending.Clear();
            routines.Clear();
            touching.Clear();
            seen.Clear();
            GUIUtility.Clear();
            cursor = null;
            sceneIndex = index;
            sceneName = scenes[index].name;
            Log("[scene " + sceneName + "]");
            scenes[index].build();
        }

        internal static void Destroy(Object o) => doomed.Add(o);

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (Component c in g.components) c.destroyed = true;
                foreach (Transform t in g.transform.children.ToList()) Kill(t.gameObject);
            }
        }

        // Takes a prefab out of the scene: it is an asset from now on.
        internal static void Detach(GameObject g)
        {
            scene.Remove(g);
            g.inScene = false;
            pending.RemoveAll(b => b.gameObject == g);
            foreach (Transform t in g.transform.children) Detach(t.gameObject);
        }

        // Copies an object, its components' fields and its children; references inside the copied
        // tree point at the copies.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(original, map);
            root.transform.parentTransform = null;
            root.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object v && map.TryGetValue(v, out Object copy)) f.SetValue(c, copy);
            return root;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject g = (GameObject)original.Copy();
            map[original] = g;
            g.components = new List<Component>();
            g.inScene = true;
            scene.Add(g);
            foreach (Component c in original.components)
            {
                Component copy = (Component)c.Copy();
                copy.gameObject = g;
                map[c] = copy;
                g.components.Add(copy);
                if (copy is MonoBehaviour b)
                {
                    b.started = false;
                    pending.Add(b);
                }
            }
            g.transform.children = original.transform.children.Select(t => CloneTree(t.gameObject, map).transform).ToList();
            return g;
        }

        public static void Frame(Event input = null, GameObject pressed = null)
        {
            Time.time += Time.deltaTime;
            frames++;
            drawn.Clear();
            GUI.Reset();
            StartPass();
            if (pressed != null)
                foreach (string m in new[] { "OnPress", "OnMouseUp", "OnClick" })
                    Send(pressed, m, m == "OnPress" ? (object)true : null, false);
            foreach (MonoBehaviour b in Behaviours()) if (b.started) Call(b, "Update");
            Contacts();
            foreach (Routine r in routines.ToList())
            {
                if (r.owner == null) routines.Remove(r);
                else if (r.frame < frames && Ready(r.body.Current)) Step(r);
            }
            Event.current = input ?? new Event();
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnGUI");
            foreach (MonoBehaviour b in Behaviours()) if (b.GetComponent<Camera>() != null) Call(b, "OnPostRender");
            foreach (Object o in doomed.ToList())
            {
                Kill(o);
                if (o is GameObject g) g.transform.parentTransform?.children.Remove(g.transform);
                else if (o is Component c) c.gameObject.components.Remove(c);
            }
            scene.RemoveAll(x => x.destroyed);
            doomed.Clear();
            if (nextScene != null) LoadNow(nextScene);
        }

        // Start runs once, on the first frame the object is active; objects made during Start
        // start in the same pass.
        static void StartPass()
        {
            List<MonoBehaviour> ready;
            while ((ready = pending.Where(b => b.gameObject.inScene && b.gameObject.activeInHierarchy).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in ready)
                {
                    pending.Remove(b);
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && !b.destroyed).ToList();

        static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = Pick(b.GetType(), method, null, false);
            if (m != null) Invoke(b, m, null);
        }

        static void Invoke(Component c, MethodInfo m, object value)
        {
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (in " + c.GetType().Name + "." + m.Name + ")");
            }
        }

        // Among methods of that name, the one whose parameter fits the value, else one without.
        static MethodInfo Pick(Type type, string name, object value, bool withValue)
        {
            MethodInfo none = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) none ??= m;
                    else if (withValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                }
            }
            return none;
        }

        internal static void Send(GameObject g, string name, object value, bool requireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Pick(b.GetType(), name, value, true);
                if (m == null) continue;
                received = true;
                Invoke(b, m, value);
            }
            if (!received && requireReceiver) Log("SendMessage " + name + " has no receiver!");
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body, frame = frames };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) routines.Remove(r);
            }
            catch (Exception e)
            {
                Log(e.GetType().Name + ": " + e.Message);
                routines.Remove(r);
            }
        }

        static bool Ready(object wait)
        {
            if (wait is WaitForSeconds w) return Time.time >= w.until;
            if (wait is WWW www) www.Wait();
            return true;
        }

        // Colliders that come within the sum of their radii get OnCollisionEnter, unless they
        // already touched the frame before or one of them has only just appeared.
        static void Contacts()
        {
            List<Collider> all = Active().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    (Collider a, Collider b) pair = (all[i], all[j]);
                    if ((pair.a.transform.position - pair.b.transform.position).magnitude >= pair.a.radius + pair.b.radius) continue;
                    now.Add(pair);
                    if (!touching.Contains(pair) && seen.Contains(pair.a) && seen.Contains(pair.b)) enter.Add(pair);
                }
            touching = now;
            seen = new HashSet<Collider>(all);
            foreach ((Collider a, Collider b) in enter)
            {
                Send(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject), false);
                Send(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject), false);
            }
        }

        // Input: each call runs frames, one for each event.
        public static void Key(string name) =>
            Frame(new Event { type = EventType.KeyDown, keyCode = name.ToLowerInvariant(), character = name.Length == 1 ? name[0] : '\0' });

        public static void Type(string text)
        {
            foreach (char c in text)
                Frame(new Event { type = EventType.KeyDown, keyCode = char.IsLetterOrDigit(c) ? char.ToLowerInvariant(c).ToString() : string.Empty, character = c });
        }

        public static void Click(float x, float y) => Frame(new Event { type = EventType.MouseDown, mousePosition = new Vector2(x, y) });

        // Clicks the active object at that name or path (PATH#N for the Nth) with an enabled collider.
        public static bool Press(string path)
        {
            string[] parts = path.Split('#');
            int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
            GameObject target = Active().Where(g => PathMatches(g, parts[0]) && g.components.OfType<Collider>().Any(c => c.enabled)).Skip(n - 1).FirstOrDefault();
            if (target == null) return false;
            Frame(null, target);
            return true;
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !quit; i++) Frame();
        }
    }

    public class WaitForSeconds
    {
        internal float until;
        /// <summary>
        /// The end time is fixed when the object is made, so yielding one cached instance a second
        /// time in this stub does not wait again, unlike Unity, where the wait starts at each
        /// yield.
        /// </summary>
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 s in this stub, so every frame advances game time by the same step;
        /// Unity's deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Engine.Load(name);
        public static void LoadLevel(int index) => Engine.Load(index);
        public static int loadedLevel => Engine.sceneIndex;
        /// <summary>
        /// This stub returns the working directory; Unity's dataPath is the game's data folder.
        /// </summary>
        public static string dataPath => Directory.GetCurrentDirectory();
        /// <summary>
        /// This stub only sets a flag that Engine.Wait checks to stop running frames; Unity's Quit
        /// shuts the player down.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width => 1024;
        public static int height => 768;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        /// <summary>
        /// Does nothing in this stub, so width and height stay 1024 by 768; in Unity it changes the
        /// screen resolution.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        /// <summary>
        /// This stub keeps only the texture and ignores the hotspot and mode.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) => Engine.cursor = texture;
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject g) Engine.Detach(g);
        }

        // A registered asset, else Resources/PATH.xml as text or Resources/PATH.png as a texture.
        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".xml")) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".xml") };
            if (!File.Exists(file + ".png")) return null;
            Texture2D texture = new Texture2D(0, 0) { name = Path.GetFileName(path) };
            texture.LoadImage(File.ReadAllBytes(file + ".png"));
            return texture;
        }
    }

    // Kept in memory; Open reads the file the host names and Save writes it back.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string file;

        public static void Open(string path)
        {
            file = path;
            prefs.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t', 3)).Where(p => p.Length == 3))
                prefs[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[2];
        }

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, prefs.Select(p => p.Key + (p.Value is int ? "\ti\t" : "\ts\t") + p.Value));
        }

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
    }

    // An HTTP GET that starts at once; a coroutine that yields it resumes when it is done.
    public class WWW
    {
        static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly System.Threading.Tasks.Task<byte[]> download;
        string failure;

        public WWW(string url) { download = Fetch(url); }

        async System.Threading.Tasks.Task<byte[]> Fetch(string url)
        {
            try
            {
                var response = await http.GetAsync(url);
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                return await response.Content.ReadAsByteArrayAsync();
            }
            catch (Exception e)
            {
                failure = e.Message;
                return new byte[0];
            }
        }

        internal void Wait() => download.Wait();
        public bool isDone => download.IsCompleted;
        public byte[] bytes => download.Result;
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public string error { get { Wait(); return failure; } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(0, 0) { name = "WWW texture" };
                t.LoadImage(bytes);
                return t;
            }
        }

        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    // Immediate-mode lines; the frame records how many were drawn.
    public static class GL
    {
        public const int LINES = 1;
        static int vertices;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void Begin(int mode) => vertices = 0;
        /// <summary>
        /// The colour is ignored in this stub, and so are the matrix calls above; only the vertex
        /// count is kept.
        /// </summary>
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) => vertices++;
        public static void End() => Engine.drawn.Add("GL " + vertices / 2 + " lines");
    }
}
