// The host: plays Unity's part. It builds the scenes from the game's classes, then runs frames of 0.02 s
// from commands typed one a line, and the log goes to standard output.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float Frame = 0.02f;

    public static void Main()
    {
        // The invariant culture makes the floats that Show interpolates, such as the time scale
        // and a light's range, print with a dot on any locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        bool quit = false;
        // When a script calls Application.Quit, this handler sets quit, and the loop stops before
        // it reads the next line.
        Application.quitting += () => quit = true;
        Scenes.Build();
        Application.LoadLevel(0);
        // Build index 0 is MainMenu, and one frame runs before the first command is read.
        Run(Frame);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Empty words are dropped, so extra spaces are harmless; a line that matches no case
            // is echoed back.
            if (line.Trim().Length > 0 && !Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                Console.WriteLine($"can't read: {line}");
            }
        }
    }

    public static void Run(float seconds)
    {
        // The frame count is seconds over 0.02, rounded to even: wait 1 runs 50 frames, while wait
        // 0.01 gives exactly 0.5, which rounds to 0 frames.
        for (int frame = 0; frame < Math.Round(seconds / Frame); frame++)
        {
            Engine.Step(Frame);
        }
    }

    static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static bool Command(string[] words)
    {
        float value;
        switch (words[0])
        {
            case "wait" when words.Length == 2 && Number(words[1], out value):
                Run(value);
                return true;
            // Enum.TryParse also accepts numbers, so IsDefined rejects codes that have no name;
            // the key stays held through the whole run but reads as pressed only in its first
            // frame.
            case "hold" when words.Length == 3 && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key) && Number(words[2], out value):
                Engine.Hold(key, true);
                Run(value);
                Engine.Hold(key, false);
                return true;
            // The last word is the value and every word between is the name, so axis Mouse X 0.5
            // sets Mouse X; no frame runs.
            case "axis" when words.Length >= 3 && Number(words[^1], out value):
                Engine.SetAxis(string.Join(" ", words[1..^1]), value);
                return true;
            case "send" when words.Length == 3:
                // Find sees only active objects and takes the first in creation order; a missing
                // target is reported, yet the line still counts as read.
                var target = GameObject.Find(words[1]);
                if (target == null)
                {
                    Console.WriteLine($"no active object {words[1]}");
                }
                target?.SendMessage(words[2]);
                return true;
            case "show" when words.Length == 1:
                Show();
                return true;
        }
        return false;
    }

    // What the screen would show
    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene()?.name}, time scale {Time.timeScale}, cursor {Cursor.lockState} {(Cursor.visible ? "visible" : "hidden")}");
        foreach (var gameObject in Engine.Objects())
        {
            var transform = gameObject.transform;
            // Describe gives null for components it does not show, and those are dropped.
            var parts = gameObject.GetComponents<Component>().Select(Describe).Where(part => part != null);
            Console.WriteLine($"  {gameObject.scene.name}: {Path(transform)} {(gameObject.activeInHierarchy ? "active" : "inactive")} at {transform.position} turned {transform.rotation.eulerAngles}{string.Concat(parts)}");
        }
    }

    static string Path(Transform transform) => transform.parent == null ? transform.gameObject.name : $"{Path(transform.parent)}/{transform.gameObject.name}";

    static string Describe(Component component) => component switch
    {
        Light light => $", light {(light.enabled ? "on" : "off")} range {light.range:0.##} intensity {light.intensity:0.##}",
        AudioSource audio => $", audio {audio.clip?.name ?? "none"} {(audio.isPlaying ? "playing" : "stopped")}{(audio.mute ? " muted" : "")} pitch {audio.pitch:0.##}",
        Image image => $", image {image.sprite?.name ?? "none"}",
        Text text => $", text \"{text.text}\"",
        _ => null,
    };
}
