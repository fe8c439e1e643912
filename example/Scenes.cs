/*
 * Builds the five scenes of the build in code, one builder for each build index, and Register
 * hands them to the engine. Engine.Load runs a builder once a load for its index takes effect,
 * after removing the previous scene's root objects that aren't kept. While a builder runs, the
 * engine holds back Awake, so every field set after an AddComponent is in place before any script
 * wakes. Builders are made of small helpers that stack: Make places a named object, Box adds
 * scale, a collider and a material through Paint, and Player, Item, Button, Bar, MainCamera and
 * Stage add components and links on top.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build, made in code with just the objects, tags and fields that the scripts use,
/// as Unity's scene files would place them. Art and sound are blank placeholders.
/// </summary>
static class Scenes
{
    public static void Register()
    {
        // Build index 0 is the scene Program.Start asks for, so the menu is the first scene built.
        Engine.Register(0, Menu);
        Engine.Register(1, Loading);
        Engine.Register(2, KeyAndDoor);
        Engine.Register(3, SlidingGrid);
        Engine.Register(4, FallingBlocks);
    }

    /// <summary>
    /// The menu: Play, Select with the level list, Config with the settings view, Exit, the logo and
    /// the music.
    /// </summary>
    static void Menu()
    {
        MainCamera(new Vector3(0, 0, -10), Vector3.zero);
        GameObject levelList = Make("LevelList", Vector3.zero);
        GameObject configView = Make("ConfigView", Vector3.zero);
        // Build index 2 is the KeyAndDoor builder below.
        Button<PlayButton>("Play", null).level = 2;
        Button<SelectButton>("Select", null).selectLevelView = levelList;
        Button<ConfigButton>("Config", null).configView = configView;
        Button<ExitButton>("Exit", null);

        // Build indices 2 to 4 become items numbered from 1: index 3 gets the text "Level 2" and
        // targetScene 3, the sliding grid.
        for (int level = 2; level <= 4; level++)
        {
            GameObject item = Make("Level" + level, Vector3.zero, levelList);
            item.AddComponent<Text>().text = "Level " + (level - 1);
            item.AddComponent<ClickToSwitchScene>().targetScene = level;
        }
        // A button with no clips stays silent.
        GameObject back = Make("Back", Vector3.zero, levelList);
        back.AddComponent<Text>().text = "Back";
        back.AddComponent<ButtonAudio>();
        back.AddComponent<Back>().close = levelList;
        // Hidden only after its children exist; Program.Find sees only active objects, so these
        // items can't be named in a command until something shows the list.
        levelList.SetActive(false);

        ConfigController config = configView.AddComponent<ConfigController>();
        // Each slider's value is set before MySlider and VisiableSlideValue are added to it.
        config.sensitivityBar = Bar("Sensitivity", 0.2f, configView);
        config.backgroundVolumeBar = Bar("Volume", 1, configView);
        Button<BackButton>("ConfigBack", configView).close = configView;
        configView.SetActive(false);

        GameObject logo = Make("Logo", new Vector3(0, 3, 0));
        logo.AddComponent<LogoController>().mat = Paint(logo);

        // Built in prefab mode, so this object joins no scene and gets no messages; only copies
        // made from it live, and Engine.Copy carries the "Sound" tag over to them.
        GameObject music = Engine.Prefab(() =>
        {
            GameObject prefab = Make("Music", Vector3.zero);
            prefab.tag = "Sound";
            AudioSource audio = prefab.AddComponent<AudioSource>();
            audio.clip = Sound("music", 120);
            audio.loop = true;
            prefab.AddComponent<BackgroundMusicController>();
            return prefab;
        });
        // Only this object stands in the scene; the music prefab is reachable only through its
        // field.
        Make("CheckBackground", Vector3.zero).AddComponent<CheckBackground>().objPrefabInstantSource = music;
    }

    /// <summary>
    /// The loading screen.
    /// </summary>
    static void Loading()
    {
        MainCamera(new Vector3(0, 0, -10), Vector3.zero);
        Text loading = Make("Loading", Vector3.zero).AddComponent<Text>();
        loading.text = "加载中...";
        GameObject logo = Make("LoadLogo", new Vector3(0, 2, 0));
        Paint(logo);
        // Both fields are set during the build, so they are filled when Awake reaches the script.
        TransitionController transition = Make("Transition", Vector3.zero).AddComponent<TransitionController>();
        transition.loading = loading;
        transition.loadLogo = logo;
    }

    /// <summary>
    /// The first level: the door with its key beyond it, a coin, the sign, the two halves, what shows
    /// only in 2D or 3D, a pillar off the 2D line, and the preview camera.
    /// </summary>
    static void KeyAndDoor()
    {
        Material screen = Paint(Make("Screen", Vector3.zero));
        GameObject player = Player();
        // The player script gets the material of the Screen object, the same instance that
        // Screen's renderer shows.
        player.AddComponent<PlayerController_anim>().screenMat = screen;
        player.AddComponent<AudioSource>().clip = Sound("pickup", 0.5f);
        player.AddComponent<AudioSource>().clip = Sound("jump", 0.3f);
        Camera camera = Stage(player);
        CameraShake shake = camera.gameObject.AddComponent<CameraShake>();
        shake.setShakeTime = 0.5f;
        shake.shakeLevel = 2;

        GameObject preview = Make("PreviewCamera", new Vector3(0, 3, -20));
        preview.AddComponent<Camera>().orthographic = true;
        PreViewCamera previewCamera = preview.AddComponent<PreViewCamera>();
        previewCamera.mainCamera = camera;
        previewCamera.playerPosition = player.transform;

        // A trigger 3 tall centred at y 2 spans 0.5 to 3.5, standing on the floor, whose top is at
        // 0.5.
        GameObject door = Box("Door", new Vector3(3, 2, 0), new Vector3(1, 3, 1), true);
        door.tag = "Interactive";
        door.AddComponent<AudioSource>().clip = Sound("door", 1);
        DoorController doorController = door.AddComponent<DoorController>();
        // The key waits at x 6, past the door at x 3; the door's level 3 is the sliding grid's
        // build index.
        doorController.key = Item("Key", new Vector3(6, 1.5f, 0));
        doorController.level = 3;

        Item("Coin", new Vector3(8, 1.5f, 0));

        GameObject message = Make("Message", new Vector3(11, 4, 0));
        message.AddComponent<Text>().text = "拿着钥匙到门前按F";
        Box("Sign", new Vector3(11, 2, 0), new Vector3(1, 3, 1), true).AddComponent<ShowMessage>().show = message;

        // The trigger at x 14 watches only the player object.
        CheckCollider trigger = Box("LevelTrigger", new Vector3(14, 2, 0), new Vector3(1, 3, 1), true).AddComponent<CheckCollider>();
        trigger.checkObject = player;
        Level1GameController halves = Make("LevelController", Vector3.zero).AddComponent<Level1GameController>();
        halves.trigger = trigger;
        halves.scene1 = Make("FirstHalf", Vector3.zero);
        // The crate and the bridge are children of their halves, so hiding a half hides them too.
        Paint(Make("Crate", new Vector3(18, 4, 0), halves.scene1));
        halves.scene2 = Make("SecondHalf", Vector3.zero);
        Paint(Make("Bridge", new Vector3(20, 4, 0), halves.scene2));
        // The second half starts hidden.
        halves.scene2.SetActive(false);

        // Only2D lies on the player's z 0 line; Only3D sits at z 3 and the pillar at z 4, off that
        // line.
        Box("Only2D", new Vector3(22, 4, 0), Vector3.one, false).AddComponent<ShowIn2D>();
        Box("Only3D", new Vector3(22, 4, 3), Vector3.one, false).AddComponent<ShowIn3D>();
        Box("Pillar", new Vector3(-2, 3, 4), new Vector3(0.5f, 6, 0.5f), false);
    }

    /// <summary>
    /// The 3×3 sliding grid, its centre the vacancy, in a level whose player has the older script.
    /// </summary>
    static void SlidingGrid()
    {
        GameObject player = Player();
        player.AddComponent<PlayerController>();
        Stage(player);
        Item("Gem", new Vector3(3, 1.5f, 0));

        Level2Controller grid = Make("Grid", Vector3.zero).AddComponent<Level2Controller>();
        // These are the controller's own row arrays, so each write below fills its fields.
        BoxMove[][] rows = { grid.row1, grid.row2, grid.row3 };
        for (int row = 0; row < 3; row++)
        {
            for (int column = 0; column < 3; column++)
            {
                bool vacancy = row == 1 && column == 1;
                // Tiles are 2 wide and step by 2, so they touch: row 0 column 2 is Tile02 at (14,
                // 5.5, 0), and the centre vacancy sits at (12, 3.5, 0); only the vacancy is a
                // trigger.
                GameObject tile = Box(vacancy ? "Vacancy" : "Tile" + row + column, new Vector3(10 + 2 * column, 5.5f - 2 * row, 0), new Vector3(2, 2, 2), vacancy);
                // Without gravity a tile stays at its grid place.
                tile.AddComponent<Rigidbody>().useGravity = false;
                rows[row][column] = tile.AddComponent<BoxMove>();
                rows[row][column].speed = 4;
                rows[row][column].clip = Sound("slide", 0.2f);
                if (vacancy)
                {
                    tile.AddComponent<CheckCollider>().checkObject = player;
                }
            }
        }
    }

    /// <summary>
    /// The falling blocks in their pit, the moving cube and the wheel.
    /// </summary>
    static void FallingBlocks()
    {
        // This level has no Stage, so it places its own camera and pause menu.
        MainCamera(new Vector3(0, 6, -15), Vector3.zero);
        PauseMenu();
        // The pit's inner faces are at x ±5 and z ±2.5, and its floor top is at y 0.5.
        Box("Floor", Vector3.zero, new Vector3(10, 1, 5), false);
        Box("LeftWall", new Vector3(-5.5f, 6, 0), new Vector3(1, 12, 5), false);
        Box("RightWall", new Vector3(5.5f, 6, 0), new Vector3(1, 12, 5), false);
        Box("FrontWall", new Vector3(0, 6, 3), new Vector3(12, 12, 1), false);
        Box("BackWall", new Vector3(0, 6, -3), new Vector3(12, 12, 1), false);

        // The spawn box is 0.9, a little under one cell; its CheckCollider gets no checkObject.
        GameObject spawn = Box("Spawn", new Vector3(0.5f, 10, 0), new Vector3(0.9f, 0.9f, 0.9f), true);
        spawn.AddComponent<CheckCollider>();
        GameController game = spawn.AddComponent<GameController>();
        game.boxs = Make("Boxs", Vector3.zero);
        game.previewObj = Make("Preview", new Vector3(8, 8, 0));
        Paint(game.previewObj);
        // Both shapes are prefabs: Cube has one cell and Bar two.
        game.pre_boxs = new[] { Engine.Prefab(() => Shape("Cube", 1)), Engine.Prefab(() => Shape("Bar", 2)) };

        GameObject cube = Box("MovingCube", new Vector3(-3, 3, 8), Vector3.one, false);
        cube.AddComponent<Rigidbody>().useGravity = false;
        MovingCubeController mover = cube.AddComponent<MovingCubeController>();
        mover.speed = 2;
        // The cube starts at x -3 and its target is at x 3, at the same height and depth.
        mover.target = Make("CubeTarget", new Vector3(3, 3, 8)).transform;

        GameObject wheel = Make("Wheel", new Vector3(-6, 3, 8));
        wheel.AddComponent<Rigidbody>().useGravity = false;
        ExampleWheelController spin = wheel.AddComponent<ExampleWheelController>();
        spin.acceleration = 20;
        // The wheel gets its own renderer and a fresh material for motionVectorRenderer.
        spin.motionVectorRenderer = wheel.AddComponent<Renderer>();
        spin.motionVectorRenderer.sharedMaterial = new Material();
    }

    /// <summary>
    /// A shape of cells in a row along x, with its four side CheckColliders.
    /// </summary>
    static GameObject Shape(string name, int cells)
    {
        // Make sets world places; the shape is built at the origin, so every place in this method
        // is also an offset from its root.
        GameObject shape = Box(name, Vector3.zero, Vector3.one, false);
        for (int i = 1; i < cells; i++)
        {
            Box(name + i, new Vector3(i, 0, 0), Vector3.one, false, shape);
        }
        shape.AddComponent<Rigidbody>();
        BoxDrop drop = shape.AddComponent<BoxDrop>();
        drop.dropSpeed = 2;
        // For Bar, cells is 2, so middle is 0.5 and along is (1.8, 0.8, 0.8).
        float middle = (cells - 1) / 2f;
        Vector3 across = new Vector3(0.8f, 0.8f, 0.8f), along = new Vector3(cells - 0.2f, 0.8f, 0.8f);
        drop.left = Side(shape, "Left", new Vector3(-1, 0, 0), across);
        // Right sits one step past the last cell: x 1 for Cube, x 2 for Bar; Left is always at x
        // -1.
        drop.right = Side(shape, "Right", new Vector3(cells, 0, 0), across);
        drop.forward = Side(shape, "Forward", new Vector3(middle, 0, 1), along);
        drop.back = Side(shape, "Back", new Vector3(middle, 0, -1), along);
        return shape;
    }

    static CheckCollider Side(GameObject shape, string name, Vector3 position, Vector3 size)
    {
        GameObject side = Make(name, position, shape);
        side.transform.localScale = size;
        // Each side is a trigger 0.8 thick, under one cell.
        side.AddComponent<Collider>().isTrigger = true;
        return side.AddComponent<CheckCollider>();
    }

    /// <summary>
    /// What every level with a player has: its floor and walls, the main camera at its 3D place
    /// beside the player with the place it takes in 2D, and the pause menu.
    /// </summary>
    static Camera Stage(GameObject player)
    {
        // The floor spans x -9 to 31 and z -10 to 10; the walls' inner faces are at x -6 and 28
        // and at z 10.
        Box("Floor", new Vector3(11, 0, 0), new Vector3(40, 1, 20), false);
        Box("LeftWall", new Vector3(-6.25f, 3, 0), new Vector3(0.5f, 6, 20), false);
        Box("RightWall", new Vector3(28.25f, 3, 0), new Vector3(0.5f, 6, 20), false);
        Box("BackWall", new Vector3(11, 3, 10.25f), new Vector3(40, 6, 0.5f), false);
        // At yaw 90 the camera looks along +x toward the player at x 0, tilted down 20 degrees;
        // from the player at (0, 1.5, 0) it stands at (-4, 2, 0).
        Camera camera = MainCamera(new Vector3(-4, 3.5f, 0), new Vector3(20, 90, 0));
        CameraController follow = camera.gameObject.AddComponent<CameraController>();
        follow.player = player.transform;
        // The 2D place is a bare transform at (8, 3, -15).
        follow.transIn2D = Make("CameraIn2D", new Vector3(8, 3, -15)).transform;
        PauseMenu();
        return camera;
    }

    static void PauseMenu()
    {
        // The pause panel is built hidden, and ESCMenu holds it.
        GameObject menuArea = Make("MenuArea", Vector3.zero);
        menuArea.AddComponent<Text>().text = "暂停";
        menuArea.SetActive(false);
        Make("ESCMenu", Vector3.zero).AddComponent<ESCMenu>().MenuArea = menuArea;
    }

    static GameObject Player()
    {
        // A box 2 tall centred at y 1.5 has its bottom at 0.5, on the floor's top.
        GameObject player = Box("Player", new Vector3(0, 1.5f, 0), new Vector3(1, 2, 1), false);
        player.tag = "Player";
        player.transform.localEulerAngles = new Vector3(0, 90, 0);
        player.AddComponent<Rigidbody>();
        return player;
    }

    /// <summary>
    /// A collectable that waits in the air for the player to walk into it.
    /// </summary>
    static GameObject Item(string name, Vector3 position)
    {
        GameObject item = Box(name, position, new Vector3(0.5f, 0.5f, 0.5f), true);
        item.tag = "Collection";
        // Kinematic, so the item hangs in the air until it is collected.
        item.AddComponent<Rigidbody>().isKinematic = true;
        item.AddComponent<Collectable>();
        return item;
    }

    /// <summary>
    /// T is added last, after the label and the ButtonAudio; the label shows the object's name.
    /// </summary>
    static T Button<T>(string name, GameObject parent) where T : Component, new()
    {
        GameObject button = Make(name, Vector3.zero, parent);
        button.AddComponent<TextMeshProUGUI>().text = name;
        ButtonAudio audio = button.AddComponent<ButtonAudio>();
        audio.setHighlight = Sound("highlight", 0.2f);
        audio.setSelect = Sound("select", 0.3f);
        audio.highlightVolume = 0.5f;
        return button.AddComponent<T>();
    }

    static Slider Bar(string name, float value, GameObject parent)
    {
        GameObject bar = Make(name, Vector3.zero, parent);
        Slider slider = bar.AddComponent<Slider>();
        slider.value = value;
        bar.AddComponent<MySlider>();
        // The value readout is a child Text named after the bar, as "SensitivityValue".
        bar.AddComponent<VisiableSlideValue>().visiableValueText = Make(name + "Value", Vector3.zero, bar).AddComponent<Text>();
        return slider;
    }

    static Camera MainCamera(Vector3 position, Vector3 angles)
    {
        GameObject camera = Make("MainCamera", position);
        // The tag marks the object as the main camera.
        camera.tag = "MainCamera";
        camera.transform.localEulerAngles = angles;
        return camera.AddComponent<Camera>();
    }

    static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger, GameObject parent = null)
    {
        GameObject box = Make(name, position, parent);
        // The size is given as the scale, and the trigger flag decides whether the collider
        // blocks.
        box.transform.localScale = size;
        box.AddComponent<Collider>().isTrigger = trigger;
        Paint(box);
        return box;
    }

    static Material Paint(GameObject obj)
    {
        // Each call makes a new material, so no two objects share one; the material it returns is
        // the one the renderer shows.
        Material blank = new Material();
        obj.AddComponent<Renderer>().sharedMaterial = blank;
        return blank;
    }

    static GameObject Make(string name, Vector3 position, GameObject parent = null)
    {
        GameObject obj = new GameObject(name);
        // With no parent the object is a root, and Engine.Load removes roots; children go with
        // them.
        obj.transform.parent = parent?.transform;
        obj.transform.position = position;
        return obj;
    }

    /// <summary>
    /// Mono at 44100 Hz: 0.5 seconds gives 22050 samples, and 120 seconds gives 5292000.
    /// </summary>
    static AudioClip Sound(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
}
