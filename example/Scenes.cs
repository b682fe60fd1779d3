/*
 * Registers one builder for each scene name with Engine. On each load the scene clears Controls,
 * runs its builder and, if the scene was given a picture name, adds a Canvas showing that
 * placeholder. Builders make objects with Make, attach components with Add, and fill serialized
 * fields by name through reflection with Set. Each pressable control is registered together with
 * the object that must be shown for it to work. Game reads Controls for press, and reads Mixer
 * through MixerLevels for look, so both outlive scene loads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Builds each scene in code, as the scene files would hold it: its objects, the game's components
/// with their serialized fields, blank placeholders for art, and the buttons and sliders that
/// `press` works, each wired to the handler the scene gives it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names are given to the mixer when it is built, and Game's look reads them back one by
    /// one.
    /// </summary>
    public static readonly string[] MixerLevels = { "musicVol", "sfxVol" };

    /// <summary>The project's audio mixer asset.</summary>
    public static readonly AudioMixer Mixer = new AudioMixer(MixerLevels) { name = "MainMixer" };

    /// <summary>The loaded scene's buttons and sliders: each works while its object (if any) is shown.</summary>
    public static readonly Dictionary<string, (GameObject owner, Action<float> press)> Controls = new();

    /// <summary>
    /// Engine.AddScene keys builders by name, so calling Register again replaces each builder
    /// rather than adding a second one.
    /// </summary>
    public static void Register()
    {
        Scene("LogoScene", LogoScene);
        Scene("TitleScene", TitleScene);
        Scene("MatchTest", MatchTest);
        Scene("GameClearScene", GameClearScene, "gameclear");
        Scene("ResultScene", ResultScene, "result");
        Scene("GameOverScene", GameOverScene, "gameover");
        // These scenes have only their script object, plus the Canvas image that the picture
        // argument adds.
        Scene("DemoScene", () => Add<demo>(Make("demo")), "demo");
        Scene("GameScene", GameScene);
        Scene("StaffScene", () => Add<StaffManager>(Make("StaffManager")), "staff");
        Scene("ManualScene", () => Add<ManualManager>(Make("ManualManager")), "manual");
    }

    /// <summary>
    /// Controls is cleared before build, so press reaches only the scene being loaded. The
    /// picture's Canvas is made after build, so it comes last in look's listing.
    /// </summary>
    private static void Scene(string name, Action build, string picture = null)
    {
        Engine.AddScene(name, () =>
        {
            Controls.Clear();
            build();
            if (picture != null) Picture(Make("Canvas"), picture);
        });
    }

    private static void LogoScene()
    {
        GameObject canvas = Make("Canvas");
        Picture(Make("Logo", canvas), "logo");
        GameObject fade = Make("Fade", canvas);
        // Fade's Update reads the Image on its own object, so the Fade added below goes on this
        // same object. The image starts as opaque black.
        Picture(fade, "blank").color = Color.black;
        Set(Add<LogoManager>(Make("LogoManager")), "mFade", Add<Fade>(fade));
        Add<DontDestroy>(Make("Music"));
    }

    private static void TitleScene()
    {
        GameObject canvas = Make("Canvas");
        var pages = new GameObject[3];
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i] = Make("Page" + (i + 1), canvas);
            Picture(pages[i], "page" + (i + 1));
            // Only Page1 starts active.
            pages[i].SetActive(i == 0);
        }
        TitleManager title = Add<TitleManager>(Make("TitleManager"));
        Set(title, "SelectObject", pages);
        QuitApplication quit = Add<QuitApplication>(Make("QuitApplication"));
        SetAudioLevels levels = Add<SetAudioLevels>(Make("AudioLevels"));
        levels.mainMixer = Mixer;
        Control("Right", canvas, _ => title.ObButtonRight());
        Control("Left", canvas, _ => title.ObButtonLeft());
        // The pressed value is cast to int, which truncates it, so "press Select 2.7" passes 2.
        Control("Select", canvas, value => title.ObButtonSelect((int)value));
        Control("Quit", canvas, _ => quit.Quit());
        // The float value goes straight to the level setter, with no rounding.
        Control("Music", canvas, levels.SetMusicLevel);
        Control("Sfx", canvas, levels.SetSfxLevel);
    }

    // The match: players join through the network manager; the match's own objects wait, inactive,
    // for the server to start.
    private static void MatchTest()
    {
        GameObject prefabs = Make("Prefabs");
        // Engine only calls behaviours whose object is active in the hierarchy, so nothing under
        // this inactive parent runs until the parent is shown.
        prefabs.SetActive(false);
        GameObject player = Make("Player", prefabs, tag: "Player");
        Add<Player>(player);
        Add<BoxCollider>(player).size = new Vector3(1, 2, 1);
        // The camera sits 0.6 above the player's origin as a local offset, so it moves with the
        // player.
        Camera eye = Add<Camera>(Make("FirstPersonCharacter", player, y: 0.6f));
        Make("Guide", player, z: 1);
        // The behaviours array holds the walking controller and the camera, both on this player.
        Set(Add<DisableNetworkUnlocalplayerBehaviour>(player), "behaviours", new Behaviour[] { Add<FirstPersonController>(player), eye });
        MyNetworkManager manager = Add<MyNetworkManager>(Make("NetworkManager"));
        manager.playerPrefab = player;

        Make("StartPosition", y: 1, tag: "StartPosition");
        Make("RedKey", x: -1, z: 6, tag: "Red");
        Make("GreenKey", x: 1, z: 6, tag: "Green");
        GameObject canvas = Make("Canvas");
        GameObject window = Make("MatchingWindow", canvas);
        Label(Make("Message", window), "Waiting for the other player...");
        GameObject game = Make("GameUpdateManager");
        game.SetActive(false);
        Set(Add<GameUpdateManager>(game), "mMatchingWindow", window);
        GameObject clock = Make("Timer", game);
        Set(Add<Timer>(clock), "timer", Label(clock, "03:00"));

        foreach (float x in new[] { 0f, 8f })
        {
            // The two items stand at x 0 and x 8 and are named Item1 and Item2.
            GameObject item = Make("Item" + (x == 0 ? 1 : 2), x: x, y: 1, z: 3, tag: "Item");
            Add<Rigidbody>(item);
            Add<BoxCollider>(item).size = Vector3.one * 0.5f;
        }
        Add<BoxCollider>(Make("Door", x: 4, y: 1, z: 3)).size = new Vector3(1, 2, 0.5f);
        CodePanel(canvas);

        Control("Host", canvas, _ => manager.StartHost());
        // A second copy of the game on this machine joins: its title chose N.
        Control("Join", canvas, number =>
        {
            // The value is cast to int before it is stored, so "press Join 2" stores PlayerNumber
            // 2. StartClient then adds one more local connection.
            PlayerPrefs.SetInt("PlayerNumber", (int)number);
            manager.StartClient();
        });
    }

    // The door's code panel: three dials, hidden with its camera until a player opens it.
    private static void CodePanel(GameObject canvas)
    {
        GameObject system = Make("System", canvas);
        // Hidden at the start, so the dial and Enter controls owned by it cannot be pressed until
        // something shows it.
        system.SetActive(false);
        var dials = new GameObject[3];
        for (int i = 0; i < dials.Length; i++)
        {
            dials[i] = Make("Dial" + (i + 1), system);
            // dial is declared inside the loop body, so each Up and Down lambda keeps its own dial
            // rather than the last one made.
            QuestionInput dial = Add<QuestionInput>(dials[i]);
            Set(dial, "drwaText", Label(dials[i], ""));
            Set(dial, "numberString", new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" });
            Set(dial, "markString", new[] { "○", "△", "□", "×" });
            Control("Up" + (i + 1), system, _ => dial.OnButtonInputUp());
            Control("Down" + (i + 1), system, _ => dial.OnButtonInputDown());
        }
        GameObject camera = Make("CodeCamera", y: 5, z: -5);
        Add<Camera>(camera);
        camera.SetActive(false);
        QuestionInputManager manager = Add<QuestionInputManager>(Make("InputModeManager", tag: "Manager"));
        Set(manager, "system", system);
        Set(manager, "questionInput", dials);
        // Offsets for one, two or three entries, with neighbours 100 apart in x.
        Set(manager, "InputPositionOne", new[] { Vector3.zero });
        Set(manager, "InputPositionTwo", new[] { new Vector3(-50, 0, 0), new Vector3(50, 0, 0) });
        Set(manager, "InputPositionThree", new[] { new Vector3(-100, 0, 0), Vector3.zero, new Vector3(100, 0, 0) });
        // No input styles are set; the array is empty.
        manager.inputStyle = new InputStyle[0];
        Set(manager, "camera", camera);
        Control("Enter", system, _ => manager.OnButtonInputEnter());
    }

    private static void GameClearScene()
    {
        GameClearManager clear = Add<GameClearManager>(Make("GameClearManager"));
        // With no owner, this control works whenever its scene is loaded.
        Control("Next", null, _ => clear.OnNextButtonClick());
    }

    private static void ResultScene()
    {
        ResultManager result = Add<ResultManager>(Make("ResultManager"));
        Set(result, "mClearTime", Label(Make("ClearTime"), ""));
        Control("Title", null, _ => result.OnReturnToTitleButtonClick());
    }

    private static void GameOverScene()
    {
        GameOverManager over = Add<GameOverManager>(Make("GameOverManager"));
        Control("Retry", null, _ => over.OnRetryButtonClick());
        Control("Title", null, _ => over.OnReturnToTitleButtonClick());
    }

    // The one-player prototype. The player starts at (0, 1, 0) facing +z; the door frame is ahead,
    // the Item to the left, the PickupItem box to the right at eye height, and the Note behind.
    private static void GameScene()
    {
        GameObject player = Make("Player", y: 1, tag: "Player");
        Add<FirstPersonController>(player);
        Add<Camera>(Make("Camera", player, y: 0.6f));
        // The guide is a child one unit ahead of the player on local z.
        Add<HoldItems>(player).guide = Make("Guide", player, z: 1).transform;
        Trigger(player, new Vector3(2, 2, 2));

        DoorController frame = Add<DoorController>(Make("DoorFrame", y: 1, z: 8));
        // The frame's trigger is 2 wide, 3 high and 1 deep.
        Trigger(frame.gameObject, new Vector3(2, 3, 1));
        frame.door = Make("Door", y: 1, z: 8);
        // DoorOpen stands one unit to the side of the door and half a unit further along z, turned
        // 90 degrees about y.
        frame.doorOpen = Make("DoorOpen", x: 1, y: 1, z: 8.5f);
        frame.doorOpen.transform.rotation = Quaternion.Euler(0, 90, 0);

        GameObject item = Make("Item", x: -6, y: 1, tag: "Item");
        GameObject box = Make("Box", x: 6, y: 1.6f, z: 3);
        Add<PickupItem>(box);
        foreach (GameObject g in new[] { item, box })
        {
            Add<Rigidbody>(g);
            Add<BoxCollider>(g).size = Vector3.one * 0.5f;
        }

        GameObject popup = Make("NotePopup", Make("Canvas"));
        // The sprite here is named none, which look prints the same way as an image with no sprite
        // at all.
        Picture(Make("Popup", popup), "none");
        Note note = Add<Note>(Make("Note", y: 1, z: -6));
        Trigger(note.gameObject, new Vector3(2, 2, 2));
        note.popupSprite = new Sprite { name = "note" };
        note.notePopup = Add<NotePopup>(popup);
        // Popup is NotePopup's first and only child, so GetChild(0) finds it.
        note.notePopup.image = popup.transform.GetChild(0).gameObject;

        Add<Rotator>(Make("Spinner", x: 10, y: 1, z: 10));
    }

    private static void Trigger(GameObject g, Vector3 size)
    {
        BoxCollider box = Add<BoxCollider>(g);
        box.size = size;
        box.isTrigger = true;
    }

    /// <summary>
    /// x, y and z are a local position set after parenting, so they count from the parent. For
    /// example, the GameScene camera at y 0.6 under the player at y 1 sits at 1.6.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // A null parent leaves the object at the root, and Engine.Load checks the root to decide
        // what survives a scene change.
        g.transform.SetParent(parent ? parent.transform : null);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    private static T Add<T>(GameObject g) where T : Component, new() => g.AddComponent<T>();

    /// <summary>
    /// Art is replaced by a Sprite that has only a name, and that name is what look shows.
    /// </summary>
    private static Image Picture(GameObject g, string sprite)
    {
        Image image = g.AddComponent<Image>();
        image.sprite = new Sprite { name = sprite };
        return image;
    }

    private static Text Label(GameObject g, string text)
    {
        Text label = g.AddComponent<Text>();
        label.text = text;
        return label;
    }

    // Sets a field as the inspector would, private serialized ones included.
    private static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>
    /// A later control with the same name replaces the earlier one.
    /// </summary>
    private static void Control(string name, GameObject owner, Action<float> press) => Controls[name] = (owner, press);
}
