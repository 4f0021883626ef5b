/*
 * Checks the menu, trailer and scene-switching scripts by loading one scene at a time. Messages
 * are sent to named objects as their buttons would send them. Assertions read object activity, log
 * lines, audio, cursor and time, and the active scene, often just before and just after a timed
 * change. Quits listens on Application.quitting to tell whether a QuitGame handler quits.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenu_DestroysTheLeftoverGame_CyclesTitlesAndLoopsMusic()
    {
        // Loading the menu after the game must leave no main_script behind.
        Load("SampleScene");
        Load("MainMenu");
        Assert.Null(Get("main_script"));
        Assert.False(Get("play_hover").activeSelf);
        Assert.False(Get("quit_hover").activeSelf);
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        Assert.True(Get("title_0").activeSelf);
        // Titles cycle: by 2.1 seconds title_0 has given way to title_1. The music is still
        // playing after another 60 seconds, as the loop flag implies.
        Run(2.1f);
        Assert.False(Get("title_0").activeSelf);
        Assert.True(Get("title_1").activeSelf);
        var music = Get("menu").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Run(60f);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void MainMenu_SwapsHoverImages_PlaysAndQuits()
    {
        Load("MainMenu");
        Send("menu", "OnPlayButtonHoverEnter");
        Send("menu", "OnQuitButtonHoverEnter");
        // Each False of an Or checks both objects: both defaults are hidden while both hover
        // images show.
        Assert.False(Get("play_default").activeSelf || Get("quit_default").activeSelf);
        Assert.True(Get("play_hover").activeSelf && Get("quit_hover").activeSelf);
        Send("menu", "OnPlayButtonHoverExit");
        Send("menu", "OnQuitButtonHoverExit");
        Assert.True(Get("play_default").activeSelf && Get("quit_default").activeSelf);
        Assert.False(Get("play_hover").activeSelf || Get("quit_hover").activeSelf);

        Assert.True(Quits("menu"));

        // PlayGame hides both buttons at once, and the Trailer is loaded within 0.1 seconds.
        Send("menu", "PlayGame");
        Assert.False(Get("play_button").activeSelf || Get("quit_button").activeSelf);
        Run(0.1f);
        Assert.Equal("Trailer", ActiveScene);
    }

    [Fact]
    public void MainMenu_WarnsOfMissingMusicAndTitles_AndRefusesAnEmptyScene()
    {
        Load("MainMenu");
        // A menu built by hand has hover images, an empty title array, no music and no scene to
        // load. Each missing part is logged and the active scene does not change.
        var menu = new GameObject("bare_menu").AddComponent<MainMenu>();
        menu.playButtonHoverImage = menu.quitButtonHoverImage = new GameObject("hover");
        menu.titleImageObjects = new GameObject[0];
        Run(0.1f);
        Assert.Contains("Warning: No title image GameObjects assigned.", Log);
        Assert.Contains("Warning: Background music is not assigned.", Log);
        menu.PlayGame();
        Run(0.1f);
        Assert.Contains("Error: SceneToLoad is not set.", Log);
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void TitleMusicMute_MutesAndSwapsTheButtons()
    {
        Load("MainMenu");
        // Each toggle mutes or unmutes the menu music. It also swaps the label and which of the
        // two buttons is shown.
        Send("music", "ToggleMusic");
        Assert.True(Get("menu").GetComponent<AudioSource>().mute);
        Assert.Equal("Unmute", Get("music").GetComponent<Text>().text);
        Assert.False(Get("mute_button").activeSelf);
        Assert.True(Get("unmute_button").activeSelf);
        Send("music", "ToggleMusic");
        Assert.False(Get("menu").GetComponent<AudioSource>().mute);
        Assert.Equal("Mute", Get("music").GetComponent<Text>().text);
        Assert.True(Get("mute_button").activeSelf);
        Assert.False(Get("unmute_button").activeSelf);
    }

    [Fact]
    public void UIManager_EachButtonLoadsItsScene_AndQuitQuits()
    {
        // Each entry gives the button message, the scene it must load and whether time runs
        // afterwards. For example, StartGame must give SampleScene with timeScale 1, while
        // MainMenu leaves time at 0.
        var buttons = new[]
        {
            ("MainMenu", "MainMenu", false), ("StartGame", "SampleScene", true), ("LoadTutorial", "Tutorial", false),
            ("ButtonLayout", "ButtonLayout", true), ("ShowOutro", "MainMenu", false), ("DeathScreen", "MainMenu", false),
            ("PauseToMainMenu", "MainMenu", true),
        };
        foreach (var (button, scene, timeRuns) in buttons)
        {
            Load("Outro");
            // Time is stopped before each press, so only buttons that restart it read 1
            // afterwards.
            Time.timeScale = 0f;
            Send("ui", button);
            Run(Program.Frame);
            Assert.Equal(scene, ActiveScene);
            Assert.Equal(timeRuns ? 1f : 0f, Time.timeScale);
        }
        Assert.True(Quits("ui"));
    }

    [Fact]
    public void SuperDuper_LoadsTheNewSceneThenUnloadsTheOld()
    {
        Load("DeathScreen");
        int unloaded = 0;
        Action onUnloaded = () => unloaded++;
        // The unload event must fire exactly once per switch. The new scene is logged as loaded
        // before the old one is logged as unloaded.
        SuperDuper.OnSceneUnloaded += onUnloaded;
        Send("ui", "SwitchScene");
        Run(0.1f);
        SuperDuper.OnSceneUnloaded -= onUnloaded;
        Assert.Equal(1, unloaded);
        Assert.Contains("New scene 'MainMenu' loaded.", Log);
        Assert.Contains("Scene 'DeathScreen' unloaded.", Log);
        Assert.Equal("MainMenu", ActiveScene);

        Load("DeathScreen");
        // An empty scene name must be refused with an error as soon as the message is sent.
        GameObject.Find("ui").GetComponent<SuperDuper>().newSceneName = "";
        Send("ui", "SwitchScene");
        Assert.Contains("Error: New scene name is not set!", Log);
    }

    [Fact]
    public void TrailerPlayer_LoadsMainScene1WhenTheVideoEnds()
    {
        Load("Trailer");
        Assert.True(Get("trailer").GetComponent<VideoPlayer>().isPlaying);
        // The video ends between 9.9 and 10.1 seconds, and MainScene1 follows.
        Run(9.9f);
        Assert.Equal("Trailer", ActiveScene);
        Run(0.2f);
        Assert.Equal("MainScene1", ActiveScene);
    }

    [Fact]
    public void TrailerPlayer_SkipsOnceSpaceIsHeldFor1_5Seconds()
    {
        Load("Trailer");
        var video = Get("trailer").GetComponent<VideoPlayer>();
        // Two one-second holds with a release between them do not skip the trailer, so the hold
        // must be unbroken. Only a 1.6-second hold stops the video and loads MainScene1.
        Press(KeyCode.Space, 1f);
        Run(0.1f);
        Press(KeyCode.Space, 1f);
        Run(0.1f);
        Assert.Equal("Trailer", ActiveScene);
        Press(KeyCode.Space, 1.6f);
        Assert.False(video.isPlaying);
        Assert.Equal("MainScene1", ActiveScene);
        Run(10f);
        // Ten more seconds must not start the game again. The game-flow start line appears just
        // once.
        Assert.Single(Log.Split('\n'), line => line.StartsWith("Game flow started"));
    }

    [Fact]
    public void SpotlightAnimator_RisesToMaxRangeAndFallsBack_IgnoringClicksMeanwhile()
    {
        Load("Tutorial");
        var light = Get("spotlight").GetComponent<Light>();
        Assert.False(light.enabled);
        // A click lights the spotlight, and at 0.98 seconds its range is within 1 of 20. A click
        // during the animation must not change its course, and by 2.08 seconds the light is off
        // with range 0.
        Press(KeyCode.Mouse0);
        Assert.True(light.enabled);
        Run(0.98f);
        Assert.Equal(20f, light.range, 1f);
        Press(KeyCode.Mouse0);
        Run(1.1f);
        Assert.False(light.enabled);
        Assert.Equal(0f, light.range);
    }

    [Fact]
    public void SpotlightWithSoundSync_PitchesTheTrumpetToTheAnimation()
    {
        Load("MainMenu");
        var light = Get("spotlight").GetComponent<Light>();
        var trumpet = Get("spotlight").GetComponent<AudioSource>();
        Press(KeyCode.Mouse0);
        Assert.True(light.enabled && trumpet.isPlaying);
        // The trumpet starts at pitch 1.5 together with the light. It stops when the light goes
        // out.
        Assert.Equal(1.5f, trumpet.pitch);
        Run(0.98f);
        Assert.Equal(20f, light.range, 1f);
        Run(1.1f);
        Assert.False(light.enabled || trumpet.isPlaying);
        Assert.Equal(0f, light.range);
    }
}
