// Stand-in for the Unity engine's player loop and its services (Time, Input, scenes, Resources, JsonUtility,
// Debug, Application): not the engine. The host program drives it one frame at a time with Engine.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The frame driver: what Unity's player loop does each frame, run by the host.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> PendingDestroys = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> TimedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static string _pendingScene;
        internal static string loadedScene;

        /// <summary>Raised each frame before Start, coroutines and Update (timers hook here).</summary>
        public static event Action BeforeUpdate;

        /// <summary>Raised each frame after Update (tweens hook here).</summary>
        public static event Action AfterUpdate;

        /// <summary>Runs one frame: timers, Start, coroutines, FixedUpdate, Update, tweens, animators, destroys, a pending scene load.</summary>
        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            BeforeUpdate?.Invoke();
            foreach (var due in TimedDestroys.Where(d => d.Value <= Time.time).ToList())
            {
                TimedDestroys.Remove(due);
                PendingDestroys.Add(due.Key);
            }

            var behaviours = LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => Alive(b) && b.onEnabled && !b.started))
            {
                b.started = true;
                Messages.Send(b, "Start");
            }
            RunCoroutines();
            // FixedUpdate is sent once per frame, after coroutines and just before Update. Unity
            // instead calls it zero or more times per frame on its fixed timestep, ahead of
            // Update, and resumes coroutines after Update.
            foreach (var b in behaviours) if (Alive(b) && b.onEnabled && b.started) Messages.Send(b, "FixedUpdate");
            foreach (var b in behaviours) if (Alive(b) && b.onEnabled && b.started) Messages.Send(b, "Update");
            AfterUpdate?.Invoke();

            foreach (var animator in LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToList())
            {
                if (animator.enabled && !animator.destroyed) animator.Advance(Time.deltaTime);
            }

            while (PendingDestroys.Count > 0)
            {
                var obj = PendingDestroys[0];
                PendingDestroys.RemoveAt(0);
                DestroyNow(obj);
            }

            if (_pendingScene != null) LoadPendingScene();
        }

        /// <summary>Destroys every object and forgets all state, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (var root in LiveObjects().Where(g => g.transform.parent == null)) DestroyNow(root);
            objects.Clear();
            PendingDestroys.Clear();
            TimedDestroys.Clear();
            Coroutines.Clear();
            _pendingScene = loadedScene = null;
            Time.Reset();
            Input.touches = new Touch[0];
        }

        internal static List<GameObject> LiveObjects() => objects.Where(g => !g.destroyed).ToList();

        private static bool Alive(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        internal static void Activate(GameObject root)
        {
            foreach (var g in root.Hierarchy().ToList())
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.destroyed || !g.activeInHierarchy) continue;
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Messages.Send(b, "Awake");
                    }
                    if (b.enabled && !b.onEnabled && !b.destroyed && g.activeInHierarchy)
                    {
                        b.onEnabled = true;
                        Messages.Send(b, "OnEnable");
                    }
                }
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (var g in root.Hierarchy().Where(g => !g.activeInHierarchy).ToList())
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.onEnabled).ToList()) Disable(b);
            }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.gameObject.activeInHierarchy || b.destroyed) return;
            if (b.enabled && !b.onEnabled)
            {
                b.onEnabled = true;
                Messages.Send(b, "OnEnable");
            }
            else if (!b.enabled && b.onEnabled)
            {
                Disable(b);
            }
        }

        private static void Disable(MonoBehaviour b)
        {
            b.onEnabled = false;
            Messages.Send(b, "OnDisable");
        }

        internal static void Reparented(GameObject root, bool toAsset)
        {
            foreach (var g in root.Hierarchy())
            {
                g.isAsset = toAsset;
                if (toAsset) objects.Remove(g);
                else if (!objects.Contains(g)) objects.Add(g);
            }
            if (root.activeInHierarchy) Activate(root);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj == null) return;
            if (delay > 0) TimedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            else if (!PendingDestroys.Contains(obj)) PendingDestroys.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = go.Hierarchy().ToList();
                go.transform.parentField?.children.Remove(go.transform);
                foreach (var g in all)
                {
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) DestroyBehaviour(b);
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component is MonoBehaviour b) DestroyBehaviour(b);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        private static void DestroyBehaviour(MonoBehaviour b)
        {
            if (b.onEnabled) Disable(b);
            if (b.awoken) Messages.Send(b, "OnDestroy");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine c)
        {
            c.lastStep = Time.frameCount;
            bool next;
            try
            {
                next = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e, c.owner.GetType().Name + "." + c.routine.GetType().Name);
                next = false;
            }
            if (!next)
            {
                c.done = true;
                return;
            }
            // Only WaitForSeconds makes a coroutine wait. Any other yielded value, including a
            // Coroutine from StartCoroutine, resumes it on the next frame, whereas Unity waits for
            // a yielded coroutine to finish.
            c.waitUntil = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        private static void RunCoroutines()
        {
            foreach (var c in Coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.lastStep < Time.frameCount && Time.time >= c.waitUntil) Step(c);
            }
            Coroutines.RemoveAll(c => c.done);
        }

        internal static void LoadScene(string name) => _pendingScene = name;

        private static void LoadPendingScene()
        {
            var name = _pendingScene;
            _pendingScene = null;
            loadedScene = null;
            foreach (var root in LiveObjects().Where(g => g.transform.parent == null && !g.persistent)) DestroyNow(root);
            loadedScene = name;
            SceneManager.RaiseSceneLoaded(new Scene(name));
        }
    }

    /// <summary>Finds and calls message methods by name, whatever their access; a virtual one runs once.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (Cache.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            return Cache[(type, name)] = found;
        }

        internal static void Send(MonoBehaviour target, string name, object argument = null)
        {
            var method = Find(target.GetType(), name);
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException, target.GetType().Name + "." + name);
            }
        }
    }

    /// <summary>Instantiate's deep copy: the hierarchy, its components and their serialized fields.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var sourceRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            root.SetActiveSilently(false);
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            root.transform.position = position ?? sourceRoot.transform.position;
            root.transform.rotation = rotation ?? sourceRoot.transform.rotation;
            root.SetActiveSilently(sourceRoot.activeSelf);
            if (root.activeInHierarchy) Engine.Activate(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.SetActiveSilently(source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentField = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != typeof(Object); type = type.BaseType)
            {
                var isStandIn = type.Assembly == typeof(Object).Assembly;
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly) continue;
                    if (!isStandIn && (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || !Serializable(field.FieldType))) continue;
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
        }

        private static bool Serializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                   || (t.IsValueType && t.Assembly == typeof(Object).Assembly) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object obj when map.TryGetValue(obj, out var mapped):
                    return mapped;
                case Array array when typeof(Object).IsAssignableFrom(array.GetType().GetElementType()):
                    var arrayCopy = (Array)array.Clone();
                    for (var i = 0; i < arrayCopy.Length; i++) arrayCopy.SetValue(Remap(arrayCopy.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when list.GetType().IsGenericType && typeof(Object).IsAssignableFrom(list.GetType().GetGenericArguments()[0]):
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) listCopy.Add(Remap(item, map));
                    return listCopy;
                // Fields that are neither engine objects nor arrays and lists of them keep the
                // same reference. A cloned List<int> or serializable class instance is therefore
                // shared with the original, while Unity's Instantiate gives the clone its own copy
                // of serialized data.
                default:
                    return value;
            }
        }
    }

    public static class Time
    {
        private static float _timeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = value;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            realtimeSinceStartup += dt;
            // realtimeSinceStartup grows by the host's dt rather than by the wall clock Unity
            // reads, and timeScale scales only deltaTime and time.
            deltaTime = dt * _timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0f;
            _timeScale = 1f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Touches are set by the host for the frame it runs.</summary>
    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Touches stand in for the mouse, as on a phone: a touch that began is button 0 going down.</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && touches.Any(t => t.phase == TouchPhase.Began);
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed defaults the host may set, whereas in Unity both are
        /// read-only and report the real screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Text assets come from the Resources folder next to the program; prefabs are registered by the host.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        /// <summary>Host: registers an asset; a GameObject becomes a prefab outside any scene that gets no messages.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                Engine.Reparented(prefab, true);
                prefab.SetActiveSilently(true);
            }
            Assets[path] = asset;
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (Assets.TryGetValue(path, out var asset)) return type.IsInstanceOfType(asset) ? asset : null;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            var basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var file = new[] { ".json", ".txt", ".bytes" }.Select(e => basePath + e).FirstOrDefault(File.Exists);
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// Only registered assets are found, and text files on disk that Load reads are left out,
        /// unlike Unity's LoadAll, which returns every asset under the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            Assets.Where(a => a.Key == path || a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
    }

    /// <summary>JSON over public fields, handed on to Newtonsoft.Json.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft.Json reads and writes public properties, skips private [SerializeField]
        /// fields and accepts top-level arrays and dictionaries, unlike Unity's JsonUtility, which
        /// ignores properties, includes [SerializeField] private fields and rejects those top-level
        /// types.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("Debug.Log: " + message);

        /// <summary>A script's exception, logged as Unity's console does; the frame goes on.</summary>
        internal static void LogException(Exception exception, string where) =>
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + " (" + where + ")");

        /// <summary>
        /// Does nothing, whereas Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");

        /// <summary>There is no browser: the URL is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static int seed { set => _random = new System.Random(value); }
        public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float Clamp01(float v) => Math.Clamp(v, 0f, 1f);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
        public bool isLoaded => name != null && name == Engine.loadedScene;
    }

    public static class SceneManager
    {
        /// <summary>Raised when a scene has loaded; the host builds the scene's objects here.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Loads at the end of the frame: every object not kept with DontDestroyOnLoad is destroyed.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetSceneByName(string name) => new Scene(name);
        public static Scene GetActiveScene() => new Scene(Engine.loadedScene);

        internal static void RaiseSceneLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
    }
}
