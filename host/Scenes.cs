// Builds the game's scenes as their scene files would: the game's components on named objects with
// their fields set, prefabs as templates, settings assets in their plainest form. Art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityARInterface;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code: shared services, the scene's own objects with their fields set,
/// prefabs registered as templates and the UI buttons recorded by handler for Player.Press. Objects
/// are created bare with only the components the game's code reads.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by Player.Load before the build; ARRoot uses it to choose between aim and tap plane
    /// choosing.
    /// </summary>
    public static bool aim;
    /// <summary>The UI buttons of the scene, by the handler they are wired to ("Type.Method").</summary>
    public static readonly Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();

    /// <summary>
    /// Each name becomes a blank clip of that name; names ending in "Music" loop, which is what
    /// Player.Show counts as music.
    /// </summary>
    public static readonly string[] clips = { "TitleMusic", "InGameMusic", "Click", "CountDownSFX", "TurningSFX", "JumpingSFX",
        "LandSFX", "AlertSFX", "BubbleSFX", "OrangeSFX", "CheckPointSFX", "CapFailSFX", "ExtraLifeSFX", "IceCubeBreakingSFX", "PopsSFX" };

    /// <summary>
    /// Set by Services on every build, so builders that place UI must run after it.
    /// </summary>
    static Transform canvas;

    public static void Build(string name)
    {
        // Cleared first so a new scene never keeps buttons of the scene before it.
        buttons.Clear();
        // Every scene, known or not, gets the sound controller, persistence, bridge and Canvas.
        Services();
        switch (name)
        {
            case "Menu": Menu(); break;
            case "AR": Play(true); break;
            case "Game": Play(false); break;
            case "Demo": Demo(); break;
            case "Title": Title(); break;
            // An unknown name still leaves the shared services in place.
            default: Debug.LogError("Scene '" + name + "' is not in the build"); break;
        }
    }

    static GameObject Go(string name, Transform parent = null)
    {
        var g = new GameObject(name);
        // Not keeping world position leaves the child at its parent's origin with default local
        // values.
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component { return Go(name, parent).AddComponent<T>(); }

    static GameObject Btn(GameObject parent, string handler)
    {
        // Registers under the handler name, replacing an earlier entry with the same key, and
        // names the object after the handler.
        return buttons[handler] = Go(handler, parent.transform);
    }

    static void Set(object target, string field, object value)
    {
        // Reaches non-public fields too; the field must be found on the target's runtime type, or
        // GetField returns null and the call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>Gives every unset GameObject, UI part and nested panel class of target a named child;
    /// a nested class's other parts go inside its panel.</summary>
    static T Fill<T>(T target, Transform parent)
    {
        // Only public fields declared by the game's own types are considered, and "panel" or
        // "pannel" is handled first so the fields after it can be placed inside it.
        foreach (var f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                     .Where(f => f.DeclaringType.Assembly == typeof(GameController).Assembly)
                     .OrderBy(f => f.Name == "panel" || f.Name == "pannel" ? 0 : 1))
        {
            Type t = f.FieldType;
            // Fields a builder has already set are left alone, so builders assign special objects
            // before calling Fill.
            if (f.GetValue(target) != null) continue;
            if (t == typeof(GameObject))
            {
                var g = Go(f.Name, parent);
                f.SetValue(target, g);
                // Reassigning the parameter moves every later field of this target inside the
                // panel: a nested menu class gets a child object, its panel under that, and its
                // other parts under the panel.
                if (f.Name == "panel" || f.Name == "pannel") parent = g.transform;
            }
            else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Engine).Assembly)
                f.SetValue(target, Go(f.Name, parent).AddComponent(t));
            else if (t.IsNested && t.IsSerializable && t.Assembly == typeof(GameController).Assembly && !typeof(UnityEngine.Object).IsAssignableFrom(t))
                f.SetValue(target, Fill(Activator.CreateInstance(t), Go(f.Name, parent).transform));
        }
        return target;
    }

    static Camera MainCamera(Transform parent, Vector3 position, float pitch)
    {
        var cam = Add<Camera>("Main Camera", parent);
        // The tag lets code that looks up the main camera by tag find this one.
        cam.tag = "MainCamera";
        cam.transform.localPosition = position;
        // Pitch is a rotation in degrees about x, tilting the camera down toward the scene.
        cam.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
        return cam;
    }

    static void Services()
    {
        var sound = Add<SoundController>("SoundController");
        sound.soundsSetting = ScriptableObject.CreateInstance<SoundsSetting>();
        sound.soundsSetting.sounds = clips.Select(c => new SoundsSetting.Sound { clipName = c, clip = new AudioClip(c), loop = c.EndsWith("Music") }).ToList();
        // One mixer shared by the three snapshots, which is what Player.Show reports as the active
        // snapshot name.
        var mixer = sound.masterMixser = new AudioMixer { name = "Master" };
        sound.lowpassSnapShot = new AudioMixerSnapshot { name = "Lowpass", audioMixer = mixer };
        sound.normalSnapShot = new AudioMixerSnapshot { name = "Normal", audioMixer = mixer };
        sound.superSnapShot = new AudioMixerSnapshot { name = "Super", audioMixer = mixer };
        Add<DataPersistenceController>("DataPersistenceController");
        Add<NativeBridge>("NativeBridge");
        canvas = Go("Canvas").transform;
    }

    static void Menu()
    {
        MainCamera(null, new Vector3(0, 5, -20), 10);
        var title = Add<TitleUIController>("TitleUIController");
        title.gameSetting = ScriptableObject.CreateInstance<GameSetting>();
        var props = Go("TitleProps").transform;
        // The 3D objects are assigned before Fill so Fill leaves them alone and only creates the
        // UI fields.
        var scene3D = title.scene3DObjects = new TitleUIController.Scene3DObjects();
        var animation = Go("TitleAnimation", props);
        scene3D._animator = animation.AddComponent<Animator>();
        animation.AddComponent<UIAnimationEvent>();
        // The intro cap sits inside the animation object and sends its landing event to its
        // parent.
        var landing = Add<SendAnimationEvent>("IntroCap", animation.transform);
        landing.sendToParent = true;
        landing.functionName = "CapLandingEvent";
        title.cokeCap = scene3D.cokeCap = Go("Cap", props);
        var model = Go("CapModel", scene3D.cokeCap.transform);
        model.AddComponent<Renderer>();
        model.AddComponent<Rotater>();
        Shadow(scene3D.cokeCap.transform);
        scene3D.platform = Go("Platform", props);
        Go("Indicator", scene3D.platform.transform).AddComponent<RotateAndScale>();
        scene3D.cokeBottle = Go("Bottle", props);
        scene3D.cokeBottle.AddComponent<Floater>();
        Fill(title, canvas);
        // The title message and exit popup start hidden, matching the screen's starting state.
        title.menuUI.titleMessage.gameObject.SetActive(false);
        title.exitGamePopupPanel.SetActive(false);
        // Buttons sit in their panels, so Player.Press refuses them whenever their panel is
        // hidden.
        foreach (var m in new[] { "PressGotoARScene", "PressGotoGameScene", "PressTutorial", "PressBackToNative" })
            Btn(title.menuUI.panel, "TitleUIController." + m);
        Btn(title.tutorialUI.panel, "TitleUIController.PressBackToTitle");
        Btn(title.exitGamePopupPanel, "TitleUIController.PressExitYes");
        Btn(title.exitGamePopupPanel, "TitleUIController.PressExitNo");
    }

    static GameObject Shadow(Transform parent)
    {
        var shadow = Go("Shadow", parent);
        shadow.AddComponent<Renderer>();
        // Black at alpha 0.4, which Player.World reports as the shadow's tint alpha.
        shadow.AddComponent<FakeShadow>().shadowColor = new Color(0, 0, 0, 0.4f);
        return shadow;
    }

    static ARPlaneChooser ARRoot()
    {
        var root = Go("ARRoot");
        root.AddComponent<ARController>();
        var chooser = root.AddComponent<ARPlaneChooser>();
        // aim picks aiming at a plane; otherwise planes are chosen by tapping.
        chooser.planeChooserMode = aim ? PlaneChooserMode.AIM : PlaneChooserMode.TAP;
        var plane = Go("ARPlane");
        var collider = Go("Collider", plane.transform);
        collider.AddComponent<Renderer>();
        // A flat box 1 wide, 0.02 high and 1 deep, so a tap ray can hit the plane.
        collider.AddComponent<BoxCollider>().size = new Vector3(1, 0.02f, 1);
        // The plane object becomes a template through Engine.Prefab and is stored in the chooser's
        // private prefab field.
        Set(chooser, "m_PlanePrefab", Engine.Prefab(plane));
        root.AddComponent<ARGameController>();
        // The camera rides on the AR root, pitched 30 degrees down.
        MainCamera(root.transform, Vector3.zero, 30);
        return chooser;
    }

    static void Play(bool ar)
    {
        var game = Add<GameController>("GameController");
        game.gameSetting = ScriptableObject.CreateInstance<GameSetting>();
        game.ARModeOn = ar;

        var text = Go("TutorialText");
        text.AddComponent<PropTutorialTextUI>().text = Add<Text>("text", text.transform);
        // One tutorial text template is shared by checkpoints, cubes and boosters below.
        Engine.Prefab(text);

        var cubes = Add<CubeController>("CubeController");
        // A trigger box 40 wide, with its centre 2.5 below its origin and 5 to the right.
        var end = Prefab("EndLine", "Untagged", new Vector3(5, -2.5f, 0), new Vector3(40, 5, 1));
        end.AddComponent<EndOfLine>();
        cubes.endLineObjectPrefab = Engine.Prefab(end);
        var flag = Prefab("CheckPoint", "Untagged", new Vector3(0, 5, 0), new Vector3(30, 10, 2));
        var checkPoint = flag.AddComponent<CheckPoint>();
        checkPoint._animator = flag.AddComponent<Animator>();
        checkPoint.leftCloth = Add<Cloth>("LeftFlag", flag.transform);
        checkPoint.rightCloth = Add<Cloth>("RightFlag", flag.transform);
        // The checkpoint shows its tutorial text 12 above itself.
        checkPoint.tutorialTextPrefab = text;
        checkPoint.tutorialTextOffset = new Vector3(0, 12, 0);
        cubes.checkPointPrefab = Engine.Prefab(flag);
        var indicator = Go("RotatingIndicator");
        indicator.tag = "ARHelper";
        indicator.AddComponent<Renderer>();
        indicator.AddComponent<RotateAndScale>();
        cubes.rotatingIndicatorPrefab = Engine.Prefab(indicator);

        var pooler = Add<ObjectPooler>("ObjectPooler");
        // Pool sizes fix how many of each object exist at once: 30 cubes, 6 bubbles, 3 oranges, 5
        // score popups.
        pooler.pools = new List<ObjectPooler.Pool>
        {
            new ObjectPooler.Pool { tag = "Cube", prefab = CubePrefab(text), size = 30 },
            new ObjectPooler.Pool { tag = "Bubble", prefab = BoosterPrefab<Bubble>("Bubble", text), size = 6 },
            new ObjectPooler.Pool { tag = "Orange", prefab = BoosterPrefab<Orange>("Orange", text), size = 3 },
            new ObjectPooler.Pool { tag = "ExtraPointUI", prefab = ExtraPointPrefab(), size = 5 },
        };

        var patterns = Add<PatternPooler>("PatternPooler");
        patterns.patternSetting = ScriptableObject.CreateInstance<PatternSetting>();
        // Each pattern is ten rows of three cells; spawnItemChance ranges from 1 for the tutorial
        // to 0.7 for hard.
        patterns.patternSetting.patterns = new List<BoardPattern>
        {
            Pattern(DifficultyLevel.TUTORIAL, 1, "nnn nnn nbn nnn cnn nnn nnn non nnn nnn"),
            Pattern(DifficultyLevel.EASY, 0.5f, "nnn nbn nnn n_n nnn nnn bnn nnn nnc nnn"),
            Pattern(DifficultyLevel.EASY, 0.5f, "nnn nnn _nn nnn nnb nnn ncn nnn nnn onn"),
            Pattern(DifficultyLevel.MEDIUM, 0.6f, "nnn n_n nnn cnb nnn _nn nnn nbc nnn nno"),
            Pattern(DifficultyLevel.HARD, 0.7f, "nnn _n_ nnn c_n nnb n_c nnn _nn bnc nnn"),
        };
        // An all-normal board with no item chance.
        patterns.positionPattern = Pattern(DifficultyLevel.EASY, 0, "nnn nnn nnn nnn nnn nnn nnn nnn nnn nnn");

        var difficulty = Add<DifficultyController>("DifficultyController");
        difficulty.difficultySetting = ScriptableObject.CreateInstance<DifficultySetting>();
        var linear = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        // Two windows in seconds: 0 to 60 moves from easy to medium patterns, 60 to 180 from
        // medium to hard, both along a straight 0→1 curve.
        difficulty.difficultySetting.patternDifficultySettings = new[]
        {
            new DifficultySetting.PatternDifficultySetting { startEffectTime = 0, endEffectTime = 60, beginPatternLevel = DifficultyLevel.EASY, endPatternLevel = DifficultyLevel.MEDIUM, patternSpawnCurve = linear },
            new DifficultySetting.PatternDifficultySetting { startEffectTime = 60, endEffectTime = 180, beginPatternLevel = DifficultyLevel.MEDIUM, endPatternLevel = DifficultyLevel.HARD, patternSpawnCurve = linear },
        };

        var caps = Add<CokeCapController>("CokeCapController");
        var setting = caps.cokeCapSetting = ScriptableObject.CreateInstance<PlayerSetting>();
        // Speeds and jump height the cap controller reads from its setting.
        setting.jumpHeight = 11; setting.groundSpeed = 55; setting.jumpingSpeed = 25; setting.fallingSpeed = 25; setting.rollingSpeed = 150; setting.animationSpeed = 1;
        caps.cokeCapPrefab = CapPrefab();

        Add<Swipe>("Swipe");
        Add<Pinch>("Pinch");

        var ui = Add<GameUIController>("GameUIController", canvas);
        ui.scaleRotateUI = Add<ScaleRotateUI>("scaleRotateUI", canvas);
        foreach (var m in new[] { "ScaleChange", "RotateChange", "HeightChange" })
            Btn(ui.scaleRotateUI.gameObject, "ScaleRotateUI." + m).AddComponent<Slider>();
        Btn(ui.scaleRotateUI.gameObject, "ScaleRotateUI.PressPlay");
        var hud = ui.gamePlayUI = Add<GamePlayUI>("gamePlayUI", canvas);
        // Three life icons under the HUD, set before Fill so Fill keeps them.
        hud.liveIcons = Enumerable.Range(1, 3).Select(i => Go("life" + i, hud.transform)).ToArray();
        // The handler name is used exactly as spelled, since Press finds the method by this name.
        hud.pauseButton = Btn(hud.gameObject, "GamePlayUI.PesssPause");
        Fill(hud, hud.transform);
        foreach (var m in new[] { "GamePlayUI.PressResume", "GamePlayUI.PressSound", "GamePlayUI.PressBackNative" })
            Btn(hud.pauseUI.pannel, m);
        Toggle(hud.pauseUI.pannel, "SFXToggle", hud.OnSFXClick);
        Toggle(hud.pauseUI.pannel, "MusicToggle", hud.OnMusicClick);
        // These two buttons are objects Fill already created for the game-over fields, registered
        // directly rather than through Btn.
        buttons["GamePlayUI.PressRestartGame"] = hud.gameOver.playAgainButton;
        buttons["GameUIController.PressExitGame"] = hud.gameOver.exitButton;
        foreach (var m in new[] { "GameUIController.PressTryAgain", "GameUIController.PressScanAgain", "GamePlayUI.PressResetAR", "GameUIController.PressBackToTitle" })
            Btn(hud.gameOver.pannel, m);
        var tutorial = Go("tutorialUI", canvas);
        tutorial.AddComponent<Animator>();
        Fill(tutorial.AddComponent<TutorialUI>(), tutorial.transform);
        ui.tutorialUI = tutorial;
        // Runs after scaleRotateUI, gamePlayUI and tutorialUI are assigned, so it only creates the
        // controller's remaining parts.
        Fill(ui, canvas);
        // Popups start hidden; the game's code shows them when needed.
        ui.errorPopupUI.SetActive(false);
        ui.noPlaneWarningPopupUI.SetActive(false);
        ui.arSettingErrorPopup.panel.SetActive(false);
        ui.exitGamePopupPanel.SetActive(false);
        Btn(ui.exitGamePopupPanel, "GameUIController.PressExitYes");
        Btn(ui.exitGamePopupPanel, "GameUIController.PressExitNo");

        // The AR scene has no fixed camera and no camera-feed background; both come only in the
        // non-AR branch.
        if (ar)
        {
            ARRoot();
            return;
        }
        MainCamera(null, new Vector3(0, 50, -60), 30);
        // Player.Feed finds the feed by this exact name on the Canvas.
        var background = Go("Background", canvas);
        background.AddComponent<RawImage>();
        background.AddComponent<AspectRatioFitter>();
        background.AddComponent<CameraAsBackground>();
    }

    static void Toggle(GameObject parent, string name, UnityEngine.Events.UnityAction<CustomToggleButton> handler)
    {
        var toggle = Go(name, parent.transform);
        // Image goes on before the toggle component, which may expect to find it.
        toggle.AddComponent<Image>();
        var button = toggle.AddComponent<CustomToggleButton>();
        button.clickEvent = new CustomToggleButton.CustomToggleClickEvent();
        // The handler receives the toggle button that was clicked.
        button.clickEvent.AddListener(handler);
    }

    /// <summary>
    /// Boxes are triggers unless told otherwise; only the cube is solid.
    /// </summary>
    static GameObject Prefab(string name, string tag, Vector3 center, Vector3 size, bool trigger = true)
    {
        var g = Go(name);
        g.tag = tag;
        var box = g.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return g;
    }

    static GameObject Model(string name, Transform parent, Vector3 position, Vector3 scale)
    {
        var g = Go(name, parent);
        g.AddComponent<Renderer>();
        g.transform.localPosition = position;
        g.transform.localScale = scale;
        return g;
    }

    static GameObject Particle(string name, Transform parent = null)
    {
        var g = Go(name, parent);
        g.AddComponent<ParticleSystem>();
        // A particle without a parent becomes a template; one with a parent stays a live child of
        // that object.
        return parent == null ? Engine.Prefab(g) : g;
    }

    /// <summary>A 10 × 5 × 10 block whose top face is at its origin.</summary>
    static GameObject CubePrefab(GameObject text)
    {
        // Box centre -2.5 with height 5 puts the top face at y 0, so things standing on the board
        // rest at the cube's origin.
        var g = Prefab("Cube", "CUBE", new Vector3(0, -2.5f, 0), new Vector3(10, 5, 10), false);
        var cube = g.AddComponent<Cube>();
        var model = Go("Model", g.transform).transform;
        cube.cubeObjects = new[] { "Ice1", "Ice2" }.Select(n => Model(n, model, new Vector3(0, -2.5f, 0), new Vector3(10, 5, 10))).ToArray();
        cube.crackedCubeObject = Model("Cracked", model, new Vector3(0, -2.5f, 0), new Vector3(10, 5, 10));
        // A flat shadow at the cube's bottom face, 5 below the top.
        cube.fakeShadow = Model("FakeShadow", g.transform, new Vector3(0, -5, 0), new Vector3(10, 0.01f, 10));
        cube.fillParticle = Particle("FillParticle", g.transform).GetComponent<ParticleSystem>();
        cube.crackedIceCubeParticle = Particle("CrackParticle");
        cube.tutorialTextPrefab = text;
        cube._animator = g.AddComponent<Animator>();
        cube.size = new Vector3(10, 5, 10);
        cube.tutorialTextOffset = new Vector3(0, 8, 0);
        return Engine.Prefab(g);
    }

    static GameObject BoosterPrefab<T>(string name, GameObject text) where T : Booster
    {
        var g = Prefab(name, "Untagged", new Vector3(0, 2, 0), new Vector3(4, 4, 4));
        Model("Model", g.transform, new Vector3(0, 2, 0), new Vector3(3, 3, 3));
        var booster = g.AddComponent<T>();
        booster.tutorialTextPrefab = text;
        booster.tutorialTextOffset = new Vector3(0, 8, 0);
        return Engine.Prefab(g);
    }

    static GameObject ExtraPointPrefab()
    {
        var g = Go("ExtraPointUI");
        g.AddComponent<ExtraScoreUI>().scoreText = Add<Text>("scoreText", g.transform);
        return Engine.Prefab(g);
    }

    static GameObject CapPrefab()
    {
        var g = Prefab("CokeCap", "CAP", new Vector3(0, 1, 0), new Vector3(4, 4, 4));
        var cap = g.AddComponent<CokeCap>();
        cap._animator = g.AddComponent<Animator>();
        cap.capObject = Model("CapModel", g.transform, new Vector3(0, 2, 0), new Vector3(4, 1, 4));
        cap.invincibleParticle = Particle("InvincibleParticle", g.transform);
        cap.spawnParticle = Particle("SpawnParticle");
        cap.deadParticle = Particle("DeadParticle");
        cap.shadow = Shadow(g.transform);
        cap.sparkles = Particle("Sparkles", g.transform);
        return Engine.Prefab(g);
    }

    /// <summary>Rows in play order, three cells each: n normal, _ blank, c crack, b bubble, o orange.
    /// The pattern stores them from the end, as PatternPooler reads them.</summary>
    public static BoardPattern Pattern(DifficultyLevel level, float spawnItemChance, string rows)
    {
        var p = ScriptableObject.CreateInstance<BoardPattern>();
        p.level = level;
        p.spawnItemChance = spawnItemChance;
        // Rows are reversed and then flattened, so "abc def" is stored as d e f a b c: the last
        // row comes first, each row left to right.
        var cells = rows.Split(' ').Reverse().SelectMany(r => r).ToArray();
        for (int i = 0; i < cells.Length; i++)
            p.cubeTypes[i] = (IceCubeType)"_ncbo".IndexOf(cells[i]);
        return p;
    }

    static void Demo()
    {
        // Demo reuses the AR root, with its plane chooser and camera.
        ARRoot();
        var demo = Fill(Add<DemoUI>("DemoUI", canvas), canvas);
        foreach (var m in new[] { "PressBackButton", "PressGotoARScene", "PressGotoGameScene", "PressGotoMenu", "PressTutorial" })
            Btn(demo.gameObject, "DemoUI." + m);
        // The scale slider sits on the demo object, like the other demo buttons.
        Btn(demo.gameObject, "DemoUI.ScaleChange").AddComponent<Slider>();
    }

    static void Title()
    {
        // Same camera placement as the Menu scene.
        MainCamera(null, new Vector3(0, 5, -20), 10);
        var menu = Fill(Add<TitleMenuUI>("TitleMenuUI", canvas), canvas);
        foreach (var m in new[] { "PressBackButton", "PressGotoARScene", "PressGotoGameScene", "PressGotoMenu", "PressTutorial" })
            Btn(menu.titleMenuUI.panel, "TitleMenuUI." + m);
    }
}
