// A stand-in for the Unity engine: the frame, time, input, cursor, application and log, and the host's side.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The host's side: Unity's own work that has no public API
    public static class Engine
    {
        // Starts anew with these scenes in the build, in build order
        public static void Build(params (string name, Action build)[] scenes)
        {
            foreach (var gameObject in GameObject.all.ToArray())
            {
                gameObject.Destroy();
            }
            SceneManager.Reset(scenes);
            Time.frameCount = 0;
            Time.time = Time.realtime = 0f;
            Time.timeScale = 1f;
            Input.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        public static void Hold(KeyCode key, bool held)
        {
            if (!held)
            {
                Input.held.Remove(key);
            }
            else if (Input.held.Add(key))
            {
                Input.pressedSinceLastFrame.Add(key);
            }
        }

        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        public static GameObject[] Objects() => GameObject.all.ToArray();

        // One frame: scene loads, Awake and OnEnable, Start, Update, the engine's own work, then coroutines and invokes
        public static void Step(float seconds)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.realtime += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            SceneManager.RunQueue();
            foreach (var behaviour in Behaviours())
            {
                behaviour.Refresh();
            }
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.live && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.live && behaviour.started)
                {
                    behaviour.Send("Update");
                }
            }
            foreach (var component in Components())
            {
                if (component.gameObject.activeInHierarchy && (component as Behaviour)?.enabled != false)
                {
                    component.Tick();
                }
            }
            foreach (var behaviour in Behaviours())
            {
                behaviour.RunCoroutinesAndInvokes();
            }
        }

        internal static Component[] Components() => GameObject.all.SelectMany(o => o.components).ToArray();

        static MonoBehaviour[] Behaviours() => Components().OfType<MonoBehaviour>().ToArray();

        // An exception in a script is written to the log, as Unity does, and the frame goes on
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                var cause = exception is TargetInvocationException && exception.InnerException != null ? exception.InnerException : exception;
                Debug.LogError($"{cause.GetType().Name}: {cause.Message}");
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        internal static float unscaledDeltaTime, realtime;
        internal static int frameCount;
    }

    /// <summary>
    /// Only six of Unity's key codes are defined, with Unity's numbers.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        F = 102,
        Mouse0 = 323,
        Mouse1 = 324,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> pressedSinceLastFrame = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        internal static void Reset()
        {
            held.Clear();
            axes.Clear();
            pressedSinceLastFrame.Clear();
            pressed.Clear();
        }

        // A key is down in the first frame after it was pressed only
        internal static void NextFrame()
        {
            pressed = new HashSet<KeyCode>(pressedSinceLastFrame);
            pressedSinceLastFrame.Clear();
        }

        /// <summary>
        /// An axis that was never set reads 0 here, whereas Unity throws for a name its input
        /// settings do not define.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// Button 0 is Mouse0 and button 1 is Mouse1; higher buttons map to codes with no name,
        /// which the host's hold command rejects, whereas Unity also reports button 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        /// <summary>
        /// Only Jump is known, bound to Space, and any other name reads false, whereas Unity throws
        /// for a button its input settings do not define.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown(KeyCode.Space);
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined,
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();

        // Loads the build's scene of that index
        public static void LoadLevel(int index) => SceneManager.LoadScene(SceneManager.build[index].name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine($"Warning: {message}");
        public static void LogError(object message) => Console.WriteLine($"Error: {message}");
    }
}

namespace UnityEngine.InputSystem
{
    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();
        public KeyControl escapeKey { get; } = new KeyControl(KeyCode.Escape);
    }

    public class KeyControl
    {
        readonly KeyCode key;

        internal KeyControl(KeyCode key)
        {
            this.key = key;
        }

        public bool wasPressedThisFrame => Input.GetKeyDown(key);
    }
}

namespace UnityEngine.InputSystem.XR
{
    // Only named by GameFlow's using
    public class XRController
    {
    }
}
