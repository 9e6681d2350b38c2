// The engine's part for the gameplay scene "1GamePlay": builds its objects as the scene file would (blank objects
// stand for the art), plays frames through the stand-in engine and runs the steps given on the command line.
using System.Collections.Generic;
using System.Linq;
using MyHelpers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Connects the command line and the tests to the engine: Start loads the scene, the scene-loaded
/// hook calls Build, and Step runs one action plus one frame. Every Build reassigns Game, root,
/// bike and rock, so after a reload they point at the new scene's objects.
/// </summary>
public static class Host
{
    public static GameController Game;
    static GameObject root;
    static Collider2D bike, rock;

    /// <summary>
    /// Every argument containing '=' is applied as a setting before any step runs, whatever its
    /// position; the rest run as steps in order. For example "finish level=2 wait:1" starts on
    /// level 2, then prints the lines for finish and for wait:1.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args.Where(a => a.Contains('=')).ToArray());
        foreach (var step in args.Where(a => !a.Contains('=')))
            System.Console.WriteLine(Step(step));
    }

    /// <summary>Applies the menus' settings (world, level, unlocked, multi, daily), loads the scene and plays its first frame.</summary>
    public static void Start(params string[] settings)
    {
        // Each setting is key=value with an integer value; a value that is not an integer throws,
        // and so does a key given twice, from ToDictionary.
        var set = settings.Select(s => s.Split('=')).ToDictionary(s => s[0], s => int.Parse(s[1]));
        // Missing keys fall back to world 1 and level 1, while multi and daily read as 0, which
        // means off.
        int world = set.GetValueOrDefault("world", 1);
        SelectWorld_BM.selectedWorld = world;
        LevelSelection_BikeMaster.SelectedLevel = set.GetValueOrDefault("level", 1);
        // levelToLoad is zero-based, so level=3 gives 2.
        LevelsManager.levelToLoad = LevelSelection_BikeMaster.SelectedLevel - 1;
        Menu_BikeMaster.IsMultiPlayer = set.GetValueOrDefault("multi") == 1;
        DailyChallangePage_BM.isDailyChalLevelPlaying = set.GetValueOrDefault("daily") == 1;
        // The unlocked count goes to the chosen world's key: world 1 to levels_Wa_Unlocked, 2 to
        // levels_Wb_Unlocked, any other number to levelsUnlocked.
        if (set.TryGetValue("unlocked", out int unlocked))
            PlayerPrefManager.setIntVal(world == 1 ? PlayerPrefManager.levels_Wa_Unlocked : world == 2 ? PlayerPrefManager.levels_Wb_Unlocked : PlayerPrefManager.levelsUnlocked, unlocked);
        // The hook is set before loading, so the first load and every later load of 1GamePlay
        // rebuild the scene; loading any other scene builds nothing.
        SceneManager.sceneLoaded = scene => { if (scene == "1GamePlay") Build(); };
        SceneManager.LoadScene("1GamePlay");
        // One frame, so Start runs on the awoken behaviours before the first step.
        Time.Run(Time.step);
    }

    /// <summary>Runs one step, then one frame, and returns the state line.</summary>
    public static string Step(string step)
    {
        // A step is a name or name:argument; tap and wait need the argument and throw without it.
        var arg = step.Split(':');
        switch (arg[0])
        {
            case "fail": GameController.NotifyLevelFail(); break;
            case "lose": GameController.Instance.LevelFailed(); break;
            case "video": GameController.Instance.watchVideoResume(); break;
            case "home": GameController.Instance.GoHome(); break;
            case "more": GameController.Instance.moreGames(); break;
            // finish, ramp and rock send OnTriggerEnter2D to the loaded level's trigger, using the
            // tagged bike or the untagged rock as the collider.
            case "finish": Ride<LevelFinishTrigger>(bike); break;
            case "ramp": Ride<MoveOtherObject>(bike); break;
            case "rock": Ride<MoveOtherObject>(rock); break;
            // Last takes the newest object with that name, so a child of the loaded level clone
            // wins over the same child of its prefab; the tap is handled at the start of the next
            // frame run.
            case "tap": Input.Tap(GameObject.all.Last(g => g.name == arg[1]).transform.position); break;
            // For example wait:1.4 runs 70 frames of 0.02 s.
            case "wait": Time.Run(float.Parse(arg[1])); break;
            default: throw new System.ArgumentException("unknown step " + step);
        }
        // Every step ends with one more frame, so each step moves the clock at least 0.02 s past
        // its own wait.
        Time.Run(Time.step);
        return State(step);
    }

    /// <summary>The collider rides into the trigger of the loaded level's T.</summary>
    static void Ride<T>(Collider2D by) where T : Component => Object.FindObjectOfType<T>().gameObject.SendMessage("OnTriggerEnter2D", by);

    static string On(GameObject g) => g.activeInHierarchy ? "on" : "off";
    static string At(GameObject g) => $"({g.transform.position.x}, {g.transform.position.y})";
    /// <summary>
    /// A key that was never saved reads as 0.
    /// </summary>
    static int Saved(string key) => PlayerPrefs.GetInt(key, 0);

    /// <summary>
    /// levelscore reads the selected level's entry, ramp shows "-" when no MoveOtherObject is
    /// active, and effects lists the positions of active objects whose names start with Effect, in
    /// creation order.
    /// </summary>
    static string State(string step)
    {
        var ramp = Object.FindObjectOfType<MoveOtherObject>();
        return $"[{step} t={Time.time:0.##}] scene={SceneManager.GetActiveScene().name} prefail={On(Game.prefailPg)} fill={Game.ContimueTime_img.fillAmount:0.#}"
            + $" failpage={On(Game.levelFailRef.gameObject)} completepage={On(Game.lvlCompleteScriptRef.gameObject)}"
            + $" levelscore={GameController.levelscores[LevelSelection_BikeMaster.SelectedLevel - 1]} fails={GameController.totalFails}"
            + $" total={Saved(PlayerPrefManager.totalScore)} unlocked={Saved(PlayerPrefManager.levelsUnlocked)}/{Saved(PlayerPrefManager.levels_Wa_Unlocked)}/{Saved(PlayerPrefManager.levels_Wb_Unlocked)}"
            + $" coins={Saved(StoreManager.coins)} reward={GameController.WonedReward} summary={string.Join("|", Game.summaryTxts.Select(t => t.text))}"
            + $" sky={RenderSettings.skybox?.name} fog={(RenderSettings.fog ? "on" : "off")} ramp={(ramp ? At(ramp.ObjToMove) : "-")}"
            + $" effects={string.Join(" ", GameObject.all.Where(g => g.name.StartsWith("Effect") && g.activeInHierarchy).Select(At))}";
    }

    /// <summary>
    /// Parents to root unless a parent is given, so call it only after Build has set root; root
    /// stays inactive until Build ends, so components added here do not awake yet.
    /// </summary>
    static GameObject Add(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        g.transform.parent = (parent ?? root).transform;
        g.SetActive(active);
        return g;
    }

    /// <summary>A level prefab of world row w: its start point, finish line and moving object sit at x that follow the level.</summary>
    static GameObject Level(int w, int i)
    {
        // Example: W2-L5 puts its finish at x 205, its ramp at x 55 and its block at (65, 5); the
        // prefab stays inactive, so its components do not awake.
        var level = Add($"W{w}-L{i}", active: false);
        level.AddComponent<Levelhandler>().BikeStartPos = Add("BikeStartPos", level, 10, 2).transform;
        Add("Finish", level, 100 * w + 10 * i).AddComponent<LevelFinishTrigger>();
        var move = Add("Ramp", level, 50 + i).AddComponent<MoveOtherObject>();
        move.ObjToMove = Add("Block", level, 60 + i, 5);
        move.Xamount = 3;
        move.Yamount = -2;
        move._delay = 1;
        return level;
    }

    /// <summary>
    /// Thirty prefabs, with level i at index i - 1.
    /// </summary>
    static GameObject[] Row(int w) => Enumerable.Range(1, 30).Select(i => Level(w, i)).ToArray();

    /// <summary>Builds the scene inactive, sets the public fields, then activates it so Awake sees them.</summary>
    public static void Build()
    {
        root = new GameObject("1GamePlay");
        root.SetActive(false);
        Add("AdManager").AddComponent<AdManager>();
        var sound = Add("SoundManager").AddComponent<SoundManager>();
        AudioSource Source(string name) => Add(name, sound.gameObject).AddComponent<AudioSource>();
        sound.bgmSource = Source("Music");
        sound.source1 = Source("Source1");
        sound.source3 = Source("Source3");
        sound.bikeSource = Source("BikeEngine");
        // The order sets the clip indices: 0 is end and 1 is fail.
        sound.source1Clips = new[] { new AudioClip { name = "end" }, new AudioClip { name = "fail" } };
        sound.source3Clips = new[] { new AudioClip { name = "character" } };
        var effects = Add("GameEffects").AddComponent<GameEffectsControler>();
        effects.particleSystems = new[] { Add("EffectBurst", active: false) };
        effects.EndParticleEffects = new[] { 1, 2, 3 }.Select(i => Add("EffectEnd" + i, active: false)).ToArray();
        var bikeObj = Add("Bike", x: 10, y: 2);
        // LevelFinishTrigger checks this tag; Rock gets none.
        bikeObj.tag = "BikeObj";
        bike = bikeObj.AddComponent<Collider2D>();
        bikeObj.AddComponent<BikeUpgrade>();
        rock = Add("Rock").AddComponent<Collider2D>();
        var camera = Add("Camera").AddComponent<Camera>();

        var levels = Add("LevelsManager").AddComponent<LevelsManager>();
        levels.Level_obj = new[] { Add("World1"), Add("World2") };
        levels.WorldSky = new[] { new Material { name = "Sky1" }, new Material { name = "Sky2" } };
        levels.levels = Row(1);
        levels.levels_w2 = Row(2);
        // Worlds 3, 4 and 5 sit at indices 0, 1 and 2, and all 30 levels of a world share one sky
        // named after it.
        levels.MultiPlayerWorldList = new[] { 3, 4, 5 }.Select(w =>
        {
            var sky = new Material { name = "Sky" + w };
            return new MultiPlayerPackage { Levels = Row(w).Select(l => new MultiPlayerWorlds { Level = l, SkyBox = sky }).ToArray() };
        }).ToArray();

        var failPage = Add("LevelFailPage", active: false);
        var fail = failPage.AddComponent<Levelfail>();
        // Each button is a Collider of scale 1, so a tap within 0.5 of its centre hits it; the
        // three sit 3 apart on y 0.
        GameObject Button(string name, float x) { var b = Add(name, failPage, x); b.AddComponent<Collider>(); return b; }
        fail.Bg = Add("Bg", failPage);
        fail.Home = Button("Home", -3);
        fail.Replay = Button("Levelreplay", 0);
        fail.Moregames = Button("Moregames", 3);
        fail.targetCamera = camera;
        fail.levelFail_BMRef = failPage.AddComponent<LevelFail_BikeMaster>();
        fail.pauseBtn = Add("PauseButton");

        var completePage = Add("LevelCompletePage", active: false);
        var tap = Add("TapToPlay", completePage, 0, -3);
        tap.AddComponent<OnMouseDownTest>();
        tap.AddComponent<Collider>();

        Game = Add("GameController").AddComponent<GameController>();
        Game.levelFailRef = fail;
        Game.prefailPg = Add("ContinuePage", active: false);
        Game.ContimueTime_img = Add("ContinueBar", Game.prefailPg).AddComponent<Image>();
        Game.lvlCompleteScriptRef = completePage.AddComponent<LevelComplte_BikeMaster>();
        Game.pauseScriptRef = fail.pauseBtn.AddComponent<Pause_BikeMaster>();
        Game.summaryTxts = new[] { "Score", "Reward", "Total" }.Select(n => Add(n, completePage).AddComponent<Text>()).ToArray();
        // Activation awakes the active objects in the order they were added, so AdManager and
        // SoundManager awake before GameController; the inactive pages and level prefabs stay
        // asleep.
        root.SetActive(true);
    }
}
