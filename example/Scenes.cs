// The scenes in the build, built in code from the game's classes, as the Unity editor would have saved them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    // Starts anew with every scene in the build, MainMenu first
    public static void Build() => Engine.Build(
        ("MainMenu", MainMenuScene),
        ("Trailer", Trailer),
        ("MainScene1", Game),
        ("SampleScene", Game),
        ("PauseMenu", () => Ui()),
        ("DeathScreen", () => Ui().AddComponent<SuperDuper>()),
        ("Outro", () => Ui()),
        ("Tutorial", Tutorial),
        ("ButtonLayout", () => Ui()));

    /// <summary>
    /// The position is local to the parent when there is one: a camera at (0, 1.5, 0) under a
    /// player at (0, 5, 10) sits at (0, 6.5, 10) in the world.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, GameObject parent = null, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = position;
        return gameObject;
    }

    /// <summary>
    /// The sprite takes the object's name, which Show prints after image.
    /// </summary>
    static GameObject Picture(string name, GameObject parent = null)
    {
        var picture = Make(name, parent: parent);
        picture.AddComponent<Image>().sprite = new Sprite { name = name };
        return picture;
    }

    /// <summary>
    /// The clip carries only a name and a length and is not started here; for a source that does
    /// not loop, that length sets how long it plays once Play is called.
    /// </summary>
    static AudioSource Sound(GameObject gameObject, string clip, float length, bool loop = false)
    {
        var source = gameObject.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip, length = length };
        source.loop = loop;
        return source;
    }

    static void MainMenuScene()
    {
        var menu = Make("menu").AddComponent<MainMenu>();
        // SceneToLoad names the build's second scene.
        menu.SceneToLoad = "Trailer";
        menu.titleImageObjects = new[] { Picture("title_0"), Picture("title_1"), Picture("title_2") };
        menu.playButtonObject = Make("play_button");
        // Each button's two pictures are its children, so deactivating the button also leaves both
        // pictures inactive in the hierarchy.
        menu.playButtonDefaultImage = Picture("play_default", menu.playButtonObject);
        menu.playButtonHoverImage = Picture("play_hover", menu.playButtonObject);
        menu.quitButtonObject = Make("quit_button");
        menu.quitButtonDefaultImage = Picture("quit_default", menu.quitButtonObject);
        menu.quitButtonHoverImage = Picture("quit_hover", menu.quitButtonObject);
        menu.backgroundMusic = new AudioClip { name = "title_music", length = 60f };

        var music = Make("music").AddComponent<TitleMusicMute>();
        // This source sits on the menu object rather than on the music object, and it starts with
        // no clip.
        music.musicSource = menu.gameObject.AddComponent<AudioSource>();
        music.buttonText = music.gameObject.AddComponent<Text>();
        music.buttonText.text = "Mute";
        music.TitleMuteButton = Picture("mute_button");
        music.TitleUnMuteButton = Picture("unmute_button");
        // The unmute picture starts inactive, so GameObject.Find and tag searches skip it until it
        // is activated.
        music.TitleUnMuteButton.SetActive(false);

        Make("ui").AddComponent<UIManager>();

        var spotlight = Make("spotlight", new Vector3(0f, 4f, 0f));
        var sync = spotlight.AddComponent<SpotlightWithSoundSync>();
        sync.spotLight = spotlight.AddComponent<Light>();
        // The trumpet clip is 3 s long and does not loop, so once played it stops after about 150
        // frames at pitch 1.
        sync.audioSource = Sound(spotlight, "trumpet", 3f);
    }

    static void Trailer()
    {
        var trailer = Make("trailer");
        var video = trailer.AddComponent<VideoPlayer>();
        // The clip is ten seconds long, so loopPointReached comes after about 500 frames at time
        // scale 1; it comes later, or never at time scale 0, because the player counts scaled
        // time.
        video.clip = new VideoClip { name = "trailer", length = 10 };
        trailer.AddComponent<TrailerPlayer>().videoPlayer = video;
    }

    // The game: the player starts in the main area, between egg_main and the theater door
    static void Game()
    {
        // MainScene1 and SampleScene are both built here, so the two scenes hold the same objects.
        var main = Make("main_script");
        var flow = main.AddComponent<GameFlow>();
        var rooms = main.AddComponent<RoomManager>();
        flow.RoomManager_1 = rooms;

        // A trigger tests only other Colliders' positions, so this non-trigger Collider is what
        // lets the room triggers notice the player; the Rigidbody moves it only by its velocity.
        var player = flow.player = Make("player", new Vector3(0f, 5f, 10f), tag: "player_1");
        player.AddComponent<Collider>();
        player.AddComponent<Rigidbody>();
        var move = player.AddComponent<player_move>();
        var camera = Make("camera", new Vector3(0f, 1.5f, 0f), player);
        camera.AddComponent<Camera>();
        // The flashlight moves with the player, and move and every egg share this one Light.
        move.spotlight = Make("flashlight", new Vector3(0f, 1.5f, 0f), player).AddComponent<Light>();

        var heart = Make("heart").AddComponent<handle_heart>();
        heart.RoomManager_1 = rooms;
        heart.heart_unstable_duration = 5f;
        heart.heartbeat_slow = Sound(heart.gameObject, "heartbeat_slow", 1f, true);
        heart.heartbeat_fast = Sound(heart.gameObject, "heartbeat_fast", 0.5f, true);
        flow.handle_heart_1 = heart;

        var canvas = Make("canvas");
        canvas.AddComponent<Canvas>();
        var notes = flow.notes_handler = Make("notes").AddComponent<SpriteDisplayManager>();
        notes.gameObject.AddComponent<AudioSource>();
        // The Canvas is looked up here because the result of the earlier AddComponent was dropped.
        notes.canvas = canvas.GetComponent<Canvas>();
        notes.spriteImage = Make("note", parent: canvas).AddComponent<Image>();
        notes.spriteImages = Enumerable.Range(0, 7).Select(i => new Sprite { name = $"note_{i}" }).ToArray();
        notes.displayDuration = 3;
        // The prompt must exist before the eggs are made, because Egg copies flow.interactPromptUI
        // when it is called; created after them, each egg would hold null.
        flow.interactPromptUI = Make("interact_prompt", parent: canvas);
        flow.interactPromptUI.AddComponent<Text>().text = "Press F";

        GameObject Egg(string name, Vector3 position)
        {
            // Every egg is tagged egg, so a tag search finds these five while they are active.
            var egg = Make(name, position, tag: "egg");
            Sound(egg, "egg_hum", 1f);
            var behaviour = egg.AddComponent<EggBehavior>();
            behaviour.cameraObject = camera;
            behaviour.spotlight = move.spotlight;
            behaviour.interactPromptUI = flow.interactPromptUI;
            behaviour.player = player;
            return egg;
        }
        flow.egg_main = Egg("egg_main", new Vector3(0f, 5f, 18f));
        flow.egg_theater_key = Egg("egg_theater_key", new Vector3(0f, 5f, -10f));
        flow.egg_theater_buff = Egg("egg_theater_buff", new Vector3(2f, 5f, -12f));
        flow.egg_ward_key = Egg("egg_ward_key", new Vector3(-34f, 5f, -6f));
        flow.egg_ward_buff = Egg("egg_ward_buff", new Vector3(-36f, 5f, -8f));

        // The leaves become direct children with the given names, and door_asylum has none.
        GameObject Door(string name, Vector3 position, params string[] leaves)
        {
            var door = Make(name, position);
            foreach (var leaf in leaves)
            {
                Make(leaf, parent: door);
            }
            return door;
        }
        flow.door_theater = Door("door_theater", new Vector3(0f, 5f, 4f), "Door_frame_right", "Door_frame_left");
        flow.door_ward = Door("door_ward", new Vector3(-20f, 5f, -6f), "DoorD_Right", "DoorD_Left");
        flow.door_asylum = Door("door_asylum", new Vector3(10f, 5f, 10f));

        // Each enemy starts where RoomManager.ResetEnemies puts it
        GameObject Enemy(string name)
        {
            // Enemies get no Collider, so the room triggers never report them.
            var enemy = Make(name, tag: "enemy");
            enemy.AddComponent<NavMeshAgent>();
            enemy.AddComponent<EnemyAI>().player = player.transform;
            return enemy;
        }
        rooms.enemy_main = Enemy("enemy_main");
        rooms.enemy_theater = Enemy("enemy_theater_room");
        rooms.enemy_ward = Enemy("enemy_ward");
        // This call must follow all three enemy assignments and come before the rooms, which are
        // centred on the positions it sets.
        rooms.ResetEnemies();

        void Room(string name, Vector3 around)
        {
            var room = Make(name, around);
            var box = room.AddComponent<Collider>();
            box.isTrigger = true;
            // A collider's position is inside when it lies within 6 of the centre in x and z and
            // within 5 in y; with a centre at y = 5, that spans y from 0 to 10.
            box.size = new Vector3(12f, 10f, 12f);
            room.AddComponent<RoomTrigger>().roomName = name;
        }
        Room("theater", rooms.enemy_theater.transform.position);
        Room("ward", rooms.enemy_ward.transform.position);

        var lamp = Make("lamp", new Vector3(0f, 8f, 0f));
        var flicker = lamp.AddComponent<AutoLightRangeFlicker>();
        flicker.pointLight = lamp.AddComponent<Light>();
        flicker.audioSource = Sound(lamp, "buzz", 2f);

        var screen = Make("screen", new Vector3(0f, 5f, 30f));
        screen.AddComponent<Renderer>();
        var edges = screen.AddComponent<EdgeDetection>();
        edges.targetCamera = camera.GetComponent<Camera>();
        edges.renderTexture = new RenderTexture(100, 60, 24);
        // The shader source is read from Assets/EdgeDetection under the program's folder, and
        // File.ReadAllText throws if that file is missing.
        edges.edgeDetectionShader = new ComputeShader(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "EdgeDetection", "EdgeDetection.compute")));
    }

    // A screen of buttons: UI events reach its UIManager
    static GameObject Ui()
    {
        // The object is returned so that DeathScreen can add SuperDuper beside its UIManager; the
        // other UI scenes ignore it.
        var ui = Make("ui");
        ui.AddComponent<UIManager>();
        return ui;
    }

    static void Tutorial()
    {
        // The tutorial has a UIManager too, but its player moves by CharacterController and has no
        // Rigidbody.
        Ui();
        var player = Make("player", tag: "player_1");
        var controller = player.AddComponent<PlayerController>();
        controller.characterController = player.AddComponent<CharacterController>();
        controller.cameraTransform = Make("camera", new Vector3(0f, 1.5f, 0f), player).transform;
        controller.cameraTransform.gameObject.AddComponent<Camera>();

        var spotlight = Make("spotlight", new Vector3(0f, 4f, 0f));
        spotlight.AddComponent<SpotlightAnimator>().spotLight = spotlight.AddComponent<Light>();
    }
}
