using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one world: the tests take turns
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts anew on the example's scenes, with the log kept to read
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        // The log is captured before the scenes are built, so messages written while building also
        // show up in Log.
        Console.SetOut(log);
        Scenes.Build();
    }

    /// <summary>
    /// Console is process-wide, so each test puts the real writer back when it ends.
    /// </summary>
    public void Dispose() => Console.SetOut(console);

    protected string Log => log.ToString();

    protected static string ActiveScene => SceneManager.GetActiveScene().name;

    protected static void Run(float seconds) => Program.Run(seconds);

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One frame is run so the loaded scene is in place before the test reads it.
        Run(Program.Frame);
    }

    /// <summary>
    /// The key is held for the given time and then released. The default of one frame gives a
    /// single press.
    /// </summary>
    protected static void Press(KeyCode key, float seconds = Program.Frame)
    {
        Engine.Hold(key, true);
        Run(seconds);
        Engine.Hold(key, false);
    }

    // The object of that name, active or not
    protected static GameObject Get(string name) => Engine.Objects().FirstOrDefault(o => o.name == name);

    protected static void Send(string name, string method) => GameObject.Find(name).SendMessage(method);

    // Whether the object's QuitGame quits the application
    protected static bool Quits(string name)
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        // Application.quitting is static, so the handler is removed again at once. A later test's
        // quit is not counted here.
        Application.quitting += onQuit;
        Send(name, "QuitGame");
        Application.quitting -= onQuit;
        return quit;
    }
}
