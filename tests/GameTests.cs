using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : GameTest
{
    /// <summary>
    /// Read after the constructor has loaded SampleScene, so every test starts from that scene's
    /// own objects.
    /// </summary>
    readonly GameFlow flow;
    readonly RoomManager rooms;
    readonly Transform player;

    public GameTests()
    {
        Load("SampleScene");
        flow = Get("main_script").GetComponent<GameFlow>();
        rooms = Get("main_script").GetComponent<RoomManager>();
        player = Get("player").transform;
    }

    /// <summary>
    /// Moving the player alone changes nothing until frames run. The 0.1 seconds lets the scripts'
    /// per-frame checks see the new place before the test reads any state.
    /// </summary>
    void Goto(string name)
    {
        player.position = Get(name).transform.position;
        Run(0.1f);
    }

    // F, then a few frames for what it sets off
    static void F()
    {
        Press(KeyCode.F);
        Run(0.1f);
    }

    /// <summary>
    /// Null means the note object is inactive, that is, no note is shown. Otherwise this gives the
    /// name of the sprite on show, such as note_3.
    /// </summary>
    static string Note() => Get("note").activeSelf ? Get("note").GetComponent<Image>().sprite.name : null;

    /// <summary>
    /// Reads the local angles of a named leaf inside a door. These are in 0 to 360, so a leaf
    /// turned by -90 degrees reads 270.
    /// </summary>
    static Vector3 Turn(string door, string leaf) => Get(door).transform.Find(leaf).localRotation.eulerAngles;

    [Fact]
    public void GameFlow_LeadsFromEggToEggThroughTheDoors()
    {
        // The first egg hides itself and opens note_0. The second F, plus a second of frames,
        // closes the note again.
        Goto("egg_main");
        F();
        Assert.False(Get("egg_main").activeSelf);
        Assert.Equal("note_0", Note());
        F();
        Run(1f);
        Assert.Null(Note());

        Goto("door_theater");
        F();
        Assert.Equal((1, "note_1"), (flow.game_current_state, Note()));
        // The two leaves swing opposite ways: the right one to 90 and the left one to 270, which
        // is -90.
        Assert.Equal(new Vector3(0f, 90f, 0f), Turn("door_theater", "Door_frame_right"));
        Assert.Equal(new Vector3(0f, 270f, 0f), Turn("door_theater", "Door_frame_left"));
        F();
        Goto("egg_theater_key");
        // With the note closed and the player at the key egg, the right leaf is back at 0. The
        // door opens again only once that egg is taken.
        Assert.Equal(new Vector3(0f, 0f, 0f), Turn("door_theater", "Door_frame_right"));
        F();
        Assert.False(Get("egg_theater_buff").activeSelf);
        Assert.Equal((2, "note_2"), (flow.game_current_state, Note()));
        Assert.Equal(new Vector3(0f, 90f, 0f), Turn("door_theater", "Door_frame_right"));
        F();

        Goto("door_ward");
        F();
        Assert.Equal((3, "note_3"), (flow.game_current_state, Note()));
        Assert.Equal(new Vector3(0f, 90f, 0f), Turn("door_ward", "DoorD_Right"));
        F();
        Goto("egg_ward_key");
        F();
        Assert.Equal((4, "note_4"), (flow.game_current_state, Note()));
        F();

        // The last door shows note_6 and hides the prompt. The scene stays SampleScene at 7.8
        // seconds but is MainMenu by 8.0, which bounds the delay to that 0.2-second step.
        Goto("door_asylum");
        F();
        Assert.Equal("note_6", Note());
        Assert.False(Get("interact_prompt").activeSelf);
        Run(7.8f);
        Assert.Equal("SampleScene", ActiveScene);
        Run(0.2f);
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void GameFlow_AnEnemyCloseForItsDurationCostsHp_AndZeroHpIsDeath()
    {
        var heart = Get("heart").GetComponent<handle_heart>();
        // The ward enemy is put on the player, then the player walks to the main enemy. The heart
        // turns unstable at once, but the hit point is lost only between 4.8 and 5.0 seconds.
        Get("enemy_ward").transform.position = player.position;
        Goto("enemy_main");
        Assert.False(heart.heart_stable);
        Run(4.8f);
        Assert.Equal(10, flow.player_hp);
        Run(0.2f);
        Assert.Equal(9, flow.player_hp);
        // Positions are compared as two-decimal strings, so float noise below 0.005 cannot fail
        // the check.
        Assert.Equal(new Vector3(-35.7f, 8.66f, -6.84f).ToString(), Get("enemy_ward").transform.position.ToString());

        // With 1 hit point left, a further 5.1 seconds of contact brings 0. That logs the
        // game-over line, loads DeathScreen, stops time and frees the cursor.
        flow.player_hp = 1;
        Run(5.1f);
        Assert.Contains("*** GAME OVER ***", Log);
        Assert.Equal("DeathScreen", ActiveScene);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void Pause_EscapeTogglesThePauseMenu_AndResumeLeavesIt()
    {
        // Each Escape press is followed by frames before checking. The first press opens the ui
        // with time at 0 and the scene unchanged; the second closes it and restores time and the
        // locked cursor.
        Press(KeyCode.Escape);
        Run(0.1f);
        Assert.NotNull(GameObject.Find("ui"));
        Assert.Equal(("SampleScene", 0f), (ActiveScene, Time.timeScale));
        Press(KeyCode.Escape);
        Run(0.1f);
        Assert.Null(GameObject.Find("ui"));
        Assert.Equal((1f, CursorLockMode.Locked), (Time.timeScale, Cursor.lockState));

        Press(KeyCode.Escape);
        Run(0.1f);
        // The resume message must give the same result as a second Escape, and it also hides the
        // cursor.
        Send("ui", "ResumePausedGame");
        Run(0.1f);
        Assert.Null(GameObject.Find("ui"));
        Assert.Equal((1f, CursorLockMode.Locked, false), (Time.timeScale, Cursor.lockState, Cursor.visible));
    }

    [Fact]
    public void RoomTrigger_TheRoomEnteredHasTheOnlyActiveEnemy_AndLeavingIsTheMainArea()
    {
        // The ward enemy starts on the player, so entering the theater shows where that inactive
        // enemy was left.
        Get("enemy_ward").transform.position = player.position;
        Goto("theater");
        Assert.Equal("theater", rooms.current_room);
        Assert.Equal((false, true, false), (rooms.enemy_main.activeSelf, rooms.enemy_theater.activeSelf, rooms.enemy_ward.activeSelf));
        Assert.Equal(new Vector3(-35.7f, 8.66f, -6.84f).ToString(), Get("enemy_ward").transform.position.ToString());

        Goto("door_asylum");
        Assert.Equal("main_area", rooms.current_room);
        Assert.Equal((true, false, false), (rooms.enemy_main.activeSelf, rooms.enemy_theater.activeSelf, rooms.enemy_ward.activeSelf));

        // Straight from the theater into a ward laid over it: the theater's exit comes after the ward's enter
        Goto("theater");
        Get("ward").transform.position = player.position;
        Run(0.1f);
        // Moving the theater away makes the player leave it while still inside the ward. The ward
        // must stay the current room rather than falling back to main_area.
        Get("theater").transform.position = new Vector3(0f, 0f, 0f);
        Run(0.1f);
        Assert.Equal("ward", rooms.current_room);
        Assert.Equal((false, false, true), (rooms.enemy_main.activeSelf, rooms.enemy_theater.activeSelf, rooms.enemy_ward.activeSelf));
    }

    [Fact]
    public void HandleHeart_BeatsFastForAWhileAfterARoomChange()
    {
        var slow = Get("heart").GetComponents<AudioSource>()[0];
        var fast = Get("heart").GetComponents<AudioSource>()[1];
        Assert.True(slow.isPlaying && !fast.isPlaying);
        // Setting the room directly switches to the fast beat. The fast beat is still on at 4.9
        // seconds and off by 5.1, so it lasts about 5 seconds.
        rooms.current_room = "ward";
        Run(4.9f);
        Assert.True(fast.isPlaying && !slow.isPlaying);
        Run(0.2f);
        Assert.True(slow.isPlaying && !fast.isPlaying);

        // A second change while it beats fast: fast until its own while has passed
        rooms.current_room = "theater";
        Run(3f);
        // This second change comes 3 seconds after the first. The beat is still fast 7.9 seconds
        // after the first change and slow by 8.1, so the 5 seconds restart from the second change.
        rooms.current_room = "main_area";
        Run(4.9f);
        Assert.True(fast.isPlaying && !slow.isPlaying);
        Run(0.2f);
        Assert.True(slow.isPlaying && !fast.isPlaying);
    }

    [Fact]
    public void SpriteDisplayManager_PausesOnANoteUntilF_AndRefusesAWrongIndex()
    {
        var notes = Get("notes").GetComponent<SpriteDisplayManager>();
        // Showing one note stops time and frees and shows the cursor. A further second of frames
        // leaves the note up, so only F closes it and restores time and the locked cursor.
        notes.ShowSpriteAtIndex(3);
        Run(0.1f);
        Assert.Equal("note_3", Note());
        Assert.Equal((0f, CursorLockMode.None, true), (Time.timeScale, Cursor.lockState, Cursor.visible));
        Run(1f);
        Assert.Equal("note_3", Note());
        F();
        Assert.Null(Note());
        Assert.Equal((1f, CursorLockMode.Locked, false), (Time.timeScale, Cursor.lockState, Cursor.visible));

        // The notes run from note_0 to note_6, so index 7 is one past the last. It logs the error
        // and no note appears.
        notes.ShowSpriteAtIndex(7);
        Assert.Contains("Error: Index out of bounds!", Log);
        Assert.Null(Note());
    }

    [Fact]
    public void SpriteDisplayManager_ShowsEachSpriteForItsDuration_ThenHides()
    {
        Get("notes").GetComponent<SpriteDisplayManager>().ShowAllSpritesSequentially();
        // The checks fall at 2.9, 5.9 and so on up to 20.9 seconds. Each falls 0.1 second before
        // the next 3-second switch, and by 21.1 the last note is gone.
        for (int i = 0; i < 7; i++)
        {
            Run(i == 0 ? 2.9f : 3f);
            Assert.Equal($"note_{i}", Note());
        }
        Run(0.2f);
        Assert.Null(Note());
    }

    [Fact]
    public void EggBehavior_PulsesAndHumsNearTheCameraWhileTheSpotlightIsOn()
    {
        var egg = Get("egg_main");
        var hum = egg.GetComponent<AudioSource>();
        // Half a second changes the egg's scale, which stays within 5 percent of 1. The hum is off
        // while the player is far away.
        float before = egg.transform.localScale.x;
        Run(0.5f);
        Assert.NotEqual(before, egg.transform.localScale.x);
        Assert.InRange(egg.transform.localScale.x, 0.95f, 1.05f);
        Assert.False(hum.isPlaying);

        player.position = egg.transform.position;
        Run(0.1f);
        Assert.True(hum.isPlaying);
        // The hum is stopped by hand and the flashlight turned off. If the hum is still silent
        // afterwards, it was not started again while the light was out.
        hum.Stop();
        Get("flashlight").GetComponent<Light>().enabled = false;
        Run(0.1f);
        Assert.False(hum.isPlaying);
    }

    [Fact]
    public void EnemyAI_WalksTowardsThePlayerInRange_AndStopsBeyond()
    {
        // The theater enemy must close more than half a unit in 0.2 seconds while the player is in
        // range.
        Goto("egg_theater_key");
        var enemy = rooms.enemy_theater.transform;
        float distance = Vector3.Distance(enemy.position, player.position);
        Run(0.2f);
        Assert.True(Vector3.Distance(enemy.position, player.position) < distance - 0.5f);

        // A 0.1 range puts the player out of reach. After one step to settle, the enemy's place
        // must not change over half a second.
        enemy.GetComponent<EnemyAI>().detectionRange = 0.1f;
        Run(0.1f);
        var stopped = enemy.position;
        Run(0.5f);
        Assert.Equal(stopped.ToString(), enemy.position.ToString());
    }

    [Fact]
    public void PlayerMove_WalksTurnsLooksAndTogglesTheSpotlight()
    {
        Engine.SetAxis("Vertical", 1f);
        Run(1f);
        Engine.SetAxis("Vertical", 0f);
        // A full Vertical input held for one second leaves the player at (0, 5, 15).
        Assert.Equal(new Vector3(0f, 5f, 15f).ToString(), player.position.ToString());

        Engine.SetAxis("Mouse X", 1f);
        Engine.SetAxis("Mouse Y", 1f);
        Run(0.1f);
        Engine.SetAxis("Mouse X", 0f);
        // In 0.1 seconds, Mouse X turns the body 10 degrees and Mouse Y pitches the camera to 350,
        // which is -10.
        Assert.Equal(10f, player.rotation.eulerAngles.y, 2);
        Assert.Equal(350f, Get("camera").transform.localRotation.eulerAngles.x, 2);
        Run(1f);
        // At that rate, 1.1 seconds would reach -110, which reads 250. Reading 280 (-80) shows the
        // pitch is held at -80.
        Assert.Equal(280f, Get("camera").transform.localRotation.eulerAngles.x, 2);

        var spotlight = Get("flashlight").GetComponent<Light>();
        // Each right-click toggles the spotlight between 10 intensity and range and 0 for both.
        Press(KeyCode.Mouse1);
        Assert.Equal((10f, 10f), (spotlight.intensity, spotlight.range));
        Press(KeyCode.Mouse1);
        Assert.Equal((0f, 0f), (spotlight.intensity, spotlight.range));
    }

    [Fact]
    public void PlayerController_WalksJumpsAndStopsPitchingAt90()
    {
        Load("Tutorial");
        var tutorial = Get("player").transform;
        // The Tutorial scene has its own player controller. One second of Horizontal input moves
        // it 5 units along x.
        Engine.SetAxis("Horizontal", 1f);
        Run(1f);
        Engine.SetAxis("Horizontal", 0f);
        Assert.Equal(5f, tutorial.position.x, 2);

        // A jump rises above 1 unit within half a second and is back at 0 a second later.
        Press(KeyCode.Space);
        Run(0.5f);
        Assert.True(tutorial.position.y > 1f);
        Run(1f);
        Assert.Equal(0f, tutorial.position.y);

        // A single frame of an oversized Mouse Y swing ends at 270 or 90, which is -90 or +90. Any
        // larger pitch is cut off there.
        Engine.SetAxis("Mouse Y", 100f);
        Run(Program.Frame);
        Assert.Equal(270f, Get("camera").transform.localRotation.eulerAngles.x, 1);
        Engine.SetAxis("Mouse Y", -100f);
        Run(Program.Frame);
        Assert.Equal(90f, Get("camera").transform.localRotation.eulerAngles.x, 1);
    }

    [Fact]
    public void AutoLightRangeFlicker_ComesOnAfterARandomWait_RisesAndGoesOff()
    {
        var flicker = Get("lamp").GetComponent<AutoLightRangeFlicker>();
        var light = Get("lamp").GetComponent<Light>();
        Assert.False(light.enabled);
        // Polls one frame at a time, with 11 seconds as a stop, until the lamp lights. The extra
        // 0.1 on the maximum allows for the frame steps.
        float waited = 0f;
        while (!light.enabled && waited < 11f)
        {
            Run(Program.Frame);
            waited += Program.Frame;
        }
        Assert.InRange(waited, flicker.minWaitTime, flicker.maxWaitTime + 0.1f);
        Assert.True(Get("lamp").GetComponent<AudioSource>().isPlaying);
        Run(1f);
        // The precision argument is 0, so the range needs only to match maxRange when rounded to
        // whole units.
        Assert.Equal(flicker.maxRange, light.range, 0);
        Run(1.1f);
        Assert.False(light.enabled);
        Assert.Equal(0f, light.range);
    }

    [Fact]
    public void EdgeDetection_ShowsAWritableTextureAndDispatchesCSMain()
    {
        var screen = Get("screen");
        var shader = screen.GetComponent<EdgeDetection>().edgeDetectionShader;
        // The screen's material shows the output texture. That texture must be 100 by 60, writable
        // and created before it is dispatched.
        var texture = (RenderTexture)screen.GetComponent<Renderer>().material.mainTexture;
        Assert.Equal((100, 60, true, true), (texture.width, texture.height, texture.enableRandomWrite, texture.IsCreated()));
        // Kernel 0 is the first kernel declared in the shader asset. The last dispatch must use it
        // with 13 by 8 by 1 thread groups.
        Assert.Equal((0, 13, 8, 1), shader.dispatches[^1]);
        Assert.Same(texture, shader.textures["_OutputTexture"]);
        Assert.Same(screen.GetComponent<EdgeDetection>().renderTexture, shader.textures["_InputTexture"]);
        Assert.Equal(new[] { "_KernelSize", "_EdgeThreshold", "_EdgeIntensity" }, shader.floats.Keys);
    }
}
