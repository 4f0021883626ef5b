// A stand-in for the Unity engine: scenes, loaded and unloaded at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads and unloads are queued as actions that run only when the host calls RunQueue, not on
    /// Unity's own frame schedule.
    /// </summary>
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public class Scene
    {
        public string name { get; }
        public bool isLoaded { get; internal set; }

        internal Scene(string name)
        {
            this.name = name;
        }
    }

    public static class SceneManager
    {
        internal static (string name, Action build)[] build = { };
        internal static readonly Scene dontDestroyOnLoad = new Scene("DontDestroyOnLoad") { isLoaded = true };
        internal static Scene building;
        static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<Action> queue = new List<Action>();
        static Scene active;

        public static event Action<Scene> sceneUnloaded;

        internal static void Reset((string name, Action build)[] scenes)
        {
            build = scenes;
            loaded.Clear();
            queue.Clear();
            active = null;
        }

        internal static void RunQueue()
        {
            var work = queue.ToArray();
            queue.Clear();
            foreach (var step in work)
            {
                step();
            }
        }

        /// <summary>
        /// Unity's Scene is a struct, so GetActiveScene never gives null there; in this stub it
        /// gives null until a queued load has run.
        /// </summary>
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            int index = Array.FindIndex(build, s => s.name == sceneName);
            if (index < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            return Enqueue(() =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    loaded.ToList().ForEach(Unload);
                }
                var scene = building = new Scene(sceneName);
                build[index].build();
                building = null;
                scene.isLoaded = true;
                loaded.Add(scene);
                if (mode == LoadSceneMode.Single || active == null)
                {
                    active = scene;
                }
            });
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(loaded.Find(s => s.name == sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene) => Enqueue(() => Unload(scene));

        static AsyncOperation Enqueue(Action work)
        {
            var operation = new AsyncOperation();
            queue.Add(() =>
            {
                work();
                operation.isDone = true;
            });
            return operation;
        }

        // Raises sceneUnloaded, then destroys the scene's objects
        static void Unload(Scene scene)
        {
            if (!loaded.Remove(scene))
            {
                return;
            }
            scene.isLoaded = false;
            sceneUnloaded?.Invoke(scene);
            foreach (var gameObject in GameObject.all.ToArray())
            {
                if (gameObject.scene == scene && !gameObject.destroyed)
                {
                    gameObject.Destroy();
                }
            }
            if (active == scene)
            {
                active = loaded.LastOrDefault();
            }
        }
    }
}
