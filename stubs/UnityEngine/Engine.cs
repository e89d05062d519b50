// Stand-in for the Unity player: the frame loop and life cycle (Awake, Start, Update, Invoke,
// coroutines, messages), scenes (UnityEngine.SceneManagement), Time, Input, Application and Debug,
// and Host, the small host-facing class through which the example and the tests do what Unity's
// player and the scene files would do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// For the example and the tests only: registers the scenes, starts at scene 0, runs frames and
    /// hands on the player's keys and pointer.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Starts the game afresh, as a new process would: every static value of the game is
        /// cleared (the saved PlayerPrefs and a test's store settings stay), then scene 0 is built.
        /// </summary>
        public static void Start(params (string name, Action build)[] scenes)
        {
            foreach (Type type in typeof(Host).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && t != typeof(Purchasing.TestStore)))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
            }
            Engine.Init(scenes);
            Engine.Load(0);
        }

        public static void Frame()
        {
            Engine.Frame();
        }

        public static void PressKey(KeyCode key)
        {
            Input.pending.Add((key, true));
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.pending.Add((key, false));
        }

        public static void SetPointer(Vector3 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>True once the game has called Application.Quit.</summary>
        public static bool HasQuit
        {
            get { return Engine.quit; }
        }

        /// <summary>Exceptions thrown by the game's scripts; Unity logs them and goes on.</summary>
        public static List<string> Errors
        {
            get { return Engine.errors; }
        }
    }

    internal static class Engine
    {
        internal struct Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        internal static List<GameObject> objects;
        internal static List<Invocation> invokes;
        internal static List<string> errors;
        internal static bool quit;
        internal static Scene active;
        private static (string name, Action build)[] scenes;
        private static List<(Coroutine routine, object wait)> coroutines;
        private static List<AsyncOperation> loads;
        private static Dictionary<(Type, string), MethodInfo> methods;
        private static bool building;
        private static int pendingScene;

        internal static void Init((string name, Action build)[] sceneList)
        {
            scenes = sceneList;
            objects = new List<GameObject>();
            invokes = new List<Invocation>();
            errors = new List<string>();
            coroutines = new List<(Coroutine, object)>();
            loads = new List<AsyncOperation>();
            methods = new Dictionary<(Type, string), MethodInfo>();
            Input.pending = new List<(KeyCode, bool)>();
            Input.down = new HashSet<KeyCode>();
            Input.up = new HashSet<KeyCode>();
            Time.timeScale = 1;
            pendingScene = -1;
        }

        internal static int SceneIndex(string name)
        {
            int index = Array.FindIndex(scenes, s => s.name == name);
            if (index < 0)
            {
                throw new ArgumentException("Scene '" + name + "' is not in the build");
            }
            return index;
        }

        internal static string SceneName(int index)
        {
            return scenes[index].name;
        }

        /// <summary>A scene asked for during a frame is switched to at its end.</summary>
        internal static void RequestScene(int index)
        {
            pendingScene = index;
        }

        /// <summary>
        /// Destroys every object that is not kept, then builds the scene: its objects and fields
        /// first, then Awake on the active ones.
        /// </summary>
        internal static void Load(int index)
        {
            foreach (GameObject g in objects.Where(o => !o.kept && o.transform.parent == null).ToList())
            {
                Destroy(g);
            }
            loads.Clear();
            active = new Scene(scenes[index].name);
            int before = objects.Count;
            building = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject g in objects.Skip(before).ToList())
            {
                Wake(g);
            }
        }

        /// <summary>Awake, once, on the scripts of an object that is active in the hierarchy.</summary>
        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!script.awoken && script)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        internal static void Destroy(GameObject g)
        {
            if (!g)
            {
                return;
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                Destroy(child.gameObject);
            }
            foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour>())
            {
                if (script.awoken)
                {
                    Call(script, "OnDestroy");
                }
            }
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            g.transform.SetParent(null);
            objects.Remove(g);
        }

        internal static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.down.Clear();
            Input.up.Clear();
            foreach ((KeyCode key, bool down) in Input.pending)
            {
                (down ? Input.down : Input.up).Add(key);
            }
            Input.pending.Clear();

            foreach (MonoBehaviour script in Running())
            {
                if (!script.started && script)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            // Bodies are stepped once a frame by the frame's 1/60 s, and no FixedUpdate message is
            // sent. Unity instead runs its physics and FixedUpdate at a fixed step, 0.02 s by
            // default, as many times as the elapsed time calls for.
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                body.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour script in Running())
            {
                if (script.started && script && script.gameObject.activeInHierarchy && script.enabled)
                {
                    Call(script, "Update");
                }
            }
            foreach (Invocation due in invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(due);
                if (due.target)
                {
                    Call(due.target, due.method);
                }
            }
            // Only an unfinished WWW holds a coroutine back; any other yielded value resumes it
            // the next frame. Unity, by contrast, honours waits such as WaitForSeconds for their
            // full time.
            foreach ((Coroutine routine, object wait) in coroutines.ToList())
            {
                coroutines.Remove((routine, wait));
                if (wait is WWW www && !www.isDone)
                {
                    coroutines.Add((routine, wait));
                }
                else if (routine.owner && routine.owner.gameObject.activeInHierarchy)
                {
                    Step(routine);
                }
            }
            foreach (AsyncOperation load in loads.ToList())
            {
                // Progress climbs by a fixed 0.3 a frame, reaching the 0.9 cap after three frames
                // (0.3, 0.6, 0.9), unlike Unity, where it follows the actual loading work.
                load.progress = Math.Min(0.9f, load.progress + 0.3f);
                if (load.progress >= 0.9f && load.allowSceneActivation)
                {
                    load.progress = 1;
                    pendingScene = load.scene;
                }
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Load(index);
            }
        }

        internal static AsyncOperation LoadAsync(int index)
        {
            AsyncOperation load = new AsyncOperation { scene = index };
            loads.Add(load);
            return load;
        }

        /// <summary>Runs a coroutine to its next yield.</summary>
        internal static void Step(Coroutine coroutine)
        {
            try
            {
                if (coroutine.routine.MoveNext())
                {
                    coroutines.Add((coroutine, coroutine.routine.Current));
                }
            }
            catch (Exception e)
            {
                Report(coroutine.owner.GetType().Name + " coroutine", e);
            }
        }

        internal static void Send(GameObject g, string method, params object[] args)
        {
            foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, method, args);
            }
        }

        /// <summary>
        /// Calls a message such as Update or OnMouseDown, public or private, if the script has it.
        /// An exception is logged and the game goes on, as in Unity.
        /// </summary>
        internal static void Call(MonoBehaviour script, string method, params object[] args)
        {
            Type type = script.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; t != null && info == null; t = t.BaseType)
                {
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= args.Length);
                }
                methods[(type, method)] = info;
            }
            if (info == null)
            {
                return;
            }
            try
            {
                info.Invoke(script, args.Take(info.GetParameters().Length).ToArray());
            }
            catch (TargetInvocationException e)
            {
                Report(type.Name + "." + method, e.InnerException);
            }
        }

        private static void Report(string where, Exception e)
        {
            string message = e.GetType().Name + ": " + e.Message + " (in " + where + ")";
            errors.Add(message + "\n" + e.StackTrace);
            Console.WriteLine(message);
        }

        private static List<MonoBehaviour> Running()
        {
            return Active<MonoBehaviour>().Where(s => s.enabled).ToList();
        }

        /// <summary>The components of type T on the objects active now.</summary>
        private static List<T> Active<T>()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }
    }

    /// <summary>
    /// deltaTime is a fixed 1/60 s, and timeScale is stored but never read in this file, so
    /// Time.time advances by the same step each frame even at timeScale 0. In Unity, deltaTime
    /// follows the real frame time, and both it and Time.time scale with timeScale.
    /// </summary>
    public static class Time
    {
        public const float deltaTime = 1f / 60f;
        public static float time;
        public static float timeScale;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static List<(KeyCode key, bool down)> pending;
        internal static HashSet<KeyCode> down, up;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        LinuxPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // Always reports LinuxPlayer, where Unity reports the platform actually running.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static void OpenURL(string url)
        {
            // Only prints the address; Unity opens it in the browser or the app that handles it.
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only raises the flag that Host.HasQuit reads, and frames go on running; in Unity the
            // player shuts down.
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Engine.active;
        }

        /// <summary>
        /// Both overloads ignore the mode, so an Additive load still replaces the scene as Single
        /// does, unlike Unity, which adds the new scene beside the loaded ones.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.RequestScene(Engine.SceneIndex(sceneName));
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.SceneName(sceneBuildIndex);
            Engine.RequestScene(sceneBuildIndex);
        }

        /// <summary>
        /// Loads over a few frames up to 0.9; the switch waits for allowSceneActivation.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.LoadAsync(Engine.SceneIndex(sceneName));
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int scene;

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }
}
