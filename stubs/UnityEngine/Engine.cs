// Stand-in for Unity (UnityEngine), not the real engine: the player loop, time, input, coroutines, the application and scenes.
// Unity runs the loop itself; here the host (the example or a test) plays the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static float step = 0.02f;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        // An empty scene at time 0.
        public static void Reset()
        {
            foreach (var go in GameObject.all.ToArray()) Object.Destroy(go);
            step = 0.02f;
            coroutines.Clear();
            Input.down.Clear();
            Time.scaled = Time.real = Time.deltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            SceneManager.Reset();
            Application.openedURL = null;
            Application.quitRequested = false;
        }

        // The key is down during the next frame.
        public static void Press(KeyCode key) => Input.down.Add(key);

        public static void Play(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.real += step;
            Time.deltaTime = step * Time.timeScale;
            Time.scaled += Time.deltaTime;
            foreach (var behaviour in Live())
            {
                if (behaviour.started || !behaviour.isActiveAndEnabled) continue;
                behaviour.started = true;
                behaviour.Call("Start");
            }
            // There is one FixedUpdate per frame here, whatever the step; Unity runs it on its own
            // fixed timestep, zero or more times a frame.
            Phase("FixedUpdate");
            Phase("Update");
            foreach (var coroutine in coroutines.ToArray()) coroutine.Step();
            coroutines.RemoveAll(c => c.done);
            Phase("LateUpdate");
            Input.down.Clear();
        }

        static void Phase(string message)
        {
            foreach (var behaviour in Live()) if (behaviour.started && behaviour.isActiveAndEnabled) behaviour.Call(message);
        }

        static List<MonoBehaviour> Live()
        {
            var live = new List<MonoBehaviour>();
            foreach (var go in GameObject.all) foreach (var component in go.components) if (component is MonoBehaviour behaviour) live.Add(behaviour);
            return live;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        internal static double scaled, real;
        public static float deltaTime { get; internal set; }
        public static float time => (float)scaled;
        internal static int frameCount;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        Func<bool> ready = () => true;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Runs to the next yield once what it waits for has come; it ends with its object.
        internal void Step()
        {
            if (done || owner == null || !owner.gameObject.activeInHierarchy) done = true;
            if (done || !ready()) return;
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            int frame = Time.frameCount;
            double scaled = Time.scaled, real = Time.real;
            // Any other yielded value, a nested coroutine among them, only waits one frame here,
            // whereas Unity waits for a nested coroutine to finish.
            ready = routine.Current switch
            {
                WaitForSeconds wait => () => Time.scaled >= scaled + wait.seconds - 1e-6,
                WaitForSecondsRealtime wait => () => Time.real >= real + wait.seconds - 1e-6,
                _ => () => Time.frameCount > frame,
            };
        }
    }

    public enum KeyCode { E, F, G, T }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Application
    {
        /// <summary>
        /// The version is read from the assembly's informational version, where Unity gives the
        /// version set in the player settings.
        /// </summary>
        public static string version => typeof(Application).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        // What the scripts asked for, for the host to read: nothing is opened and the process goes on.
        public static string openedURL;
        public static bool quitRequested;
        public static void OpenURL(string url) => openedURL = url;
        public static void Quit() => quitRequested = true;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        // Raised once the scene is the active one, so that the host builds it as Unity would load its scene file.
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            // The old scene goes and the new one is built before LoadScene returns, where Unity
            // finishes a LoadScene on the next frame.
            foreach (var go in GameObject.all.ToArray()) if (go.transform.parent is null && !go.kept) Object.Destroy(go);
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active);
        }

        internal static void Reset()
        {
            active = default;
            sceneLoaded = null;
        }
    }
}
