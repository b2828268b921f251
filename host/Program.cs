// The start: builds the two scenes in code with the values their Inspectors would hold, then takes a
// player's commands (see README.md), one frame after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Set by the Application.quitting handler that Main adds, so a command that ends in
/// Application.Quit stops the read loop before another line is read.
/// </summary>
public static class Program
{
    static bool quit;

    public static void Main()
    {
        // Subscribed before Start, so a quit raised in any frame, the two startup frames included,
        // is seen.
        Application.quitting += () => quit = true;
        Start();
        string line;
        // Reads one command per line until input ends (ReadLine gives null) or the game has quit;
        // each command, with its frame, finishes before the next line is read.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// Engine.Start destroys every object, clears pending destroys, coroutines and presses, resets
    /// the time scale and loads the first scene, so calling it again relaunches from the menu while
    /// PlayerPrefs stay; the order of the pairs sets the build indices, MainMenu 0 and Gameplay 1.
    /// </summary>
    public static void Start()
    {
        Engine.Start(("MainMenu", MainMenu), ("Gameplay", Gameplay));
    }

    public static void Run(string line)
    {
        // Runs of spaces give no empty words, so "click  A.B" parses like "click A.B"; a blank
        // line leaves words empty, FirstOrDefault gives null and the default branch reports an
        // unknown command.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing word (IndexOutOfRangeException), a parse failure or an exception from an
        // invoked game method is printed as one Error line instead of ending the host.
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click":
                    Click(words);
                    break;
                case "enter":
                    Enter(words[1]);
                    break;
                case "key":
                    // Enum.Parse is case-sensitive, so "key Escape" must be spelled that way; the
                    // press is only queued, and GetKeyDown reports it during the next frame alone,
                    // which the Step(0) below runs.
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    // Seconds are parsed with the invariant culture and turned into whole frames
                    // by Engine.Step, at least one: "wait 0.1" gives round(0.1 × 30) = 3 frames.
                    Engine.Step(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    if (words.Length > 1)
                    {
                        Show(words[1]);
                    }
                    else
                    {
                        Show();
                    }
                    break;
                default:
                    throw new ArgumentException("unknown command '" + line + "'");
            }
        }
        catch (Exception e)
        {
            // Methods called through reflection wrap their exception in TargetInvocationException,
            // so the inner message, the game's own, is printed when there is one.
            Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
        }
        // Every command, even one that failed, ends with one more frame (Step(0) rounds to zero
        // frames and is raised to one), so a queued key is seen, Update reacts to a click and a
        // scene load asked for in that frame happens; "wait 0.1" thus runs 4 frames in all.
        Engine.Step(0);
    }

    /// <summary>
    /// Calls a public method on the first active component of the named type: "click
    /// StoreHandler.UpdateCoins 50 true" splits into type StoreHandler and method UpdateCoins,
    /// takes the first public method of that name with exactly two parameters, and converts "50"
    /// and "true" to those parameters' types.
    /// </summary>
    static void Click(string[] words)
    {
        string[] names = words[1].Split('.');
        // Types are looked up by full name in the assembly that holds Engine; a word without a dot
        // leaves names[1] missing and is reported as an error.
        Type type = typeof(Engine).Assembly.GetType(names[0]) ?? throw new ArgumentException("unknown type " + names[0]);
        // FindObjectsOfType skips objects whose hierarchy is inactive, so a handler on a hidden
        // object cannot be clicked.
        Object target = Object.FindObjectsOfType(type).FirstOrDefault() ?? throw new ArgumentException("no active " + names[0]);
        // Overloads are told apart only by parameter count; GetMethods lists public methods,
        // inherited ones included, and the first with the right count wins.
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == names[1] && m.GetParameters().Length == words.Length - 2)
            ?? throw new ArgumentException("unknown method " + words[1] + " with " + (words.Length - 2) + " arguments");
        method.Invoke(target, method.GetParameters().Select((p, i) => Argument(words[i + 2], p.ParameterType)).ToArray());
    }

    /// <summary>
    /// A GameObject parameter is looked up by the name of an active object; any other type goes
    /// through Convert.ChangeType, so "3" becomes an int and "true" a bool, and a word that does
    /// not convert throws and is reported by Run.
    /// </summary>
    static object Argument(string word, Type type)
    {
        if (type == typeof(GameObject))
        {
            return GameObject.Find(word) ?? throw new ArgumentException("no active object " + word);
        }
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Stands in for physics: finds the first active object with the tag and its Collider, then
    /// sends OnTriggerEnter with that collider to the behaviours of each active car that has a
    /// ParkingHandler; a missing object and a missing Collider both give null and end in the same
    /// error.
    /// </summary>
    static void Enter(string tag)
    {
        Collider spot = GameObject.FindWithTag(tag)?.GetComponent<Collider>() ?? throw new ArgumentException("no active " + tag);
        foreach (ParkingHandler car in Object.FindObjectsOfType<ParkingHandler>())
        {
            car.gameObject.SendMessage("OnTriggerEnter", spot);
        }
    }

    /// <summary>
    /// Prints the active scene, then one line per active object (each object has one Transform),
    /// then every stored pref, in key order because the stub keeps them sorted.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        foreach (Transform active in Object.FindObjectsOfType<Transform>())
        {
            Console.WriteLine(active.name);
        }
        foreach (var pref in PlayerPrefs.All)
        {
            Console.WriteLine(pref.Key + "=" + pref.Value);
        }
    }

    /// <summary>
    /// Prints the object's world position, then one line per component: its type name followed by
    /// each public field as name=value.
    /// </summary>
    static void Show(string name)
    {
        GameObject shown = GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
        Console.WriteLine(name + " " + shown.transform.position);
        foreach (Component component in shown.GetComponents<Component>())
        {
            var fields = component.GetType().GetFields().Select(f => f.Name + "=" + Describe(f.GetValue(component)));
            Console.WriteLine(string.Join(" ", fields.Prepend(component.GetType().Name)));
        }
    }

    /// <summary>
    /// Unity objects print by name, and as "null" when missing or destroyed because the bool
    /// conversion is false for both; arrays print only their length, so Levels shows as 9; anything
    /// else uses the invariant culture.
    /// </summary>
    static string Describe(object value)
    {
        if (value is Object unityObject)
        {
            return unityObject ? unityObject.name : "null";
        }
        if (value is Array array)
        {
            return array.Length.ToString();
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Setting the parent keeps the world position, so the new object, made at the origin, stays
    /// there; inactive objects are invisible to Find and FindObjectsOfType until activated, which
    /// is how screens start hidden.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// A clip carries only a name, which the stub AudioSource prints as "Sound &lt;name&gt;" when
    /// played.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Builds build index 0: the SoundManager, ChartBoost, Prefs and DontDestroy objects, then one
    /// Canvas holding every menu handler, so a click on any of those types finds that one object.
    /// </summary>
    static void MainMenu()
    {
        GameObject sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        // SoundManager ends up with two AudioSources, one on itself and one on the child Sfx; only
        // the child's is assigned to audioSource.
        soundManager.audioSource = Make("Sfx", sound).AddComponent<AudioSource>();
        soundManager.MM = Clip("MM");
        soundManager.GP = Clip("GP");
        soundManager.Button = Clip("Button");
        soundManager.DialogueOpen = Clip("DialogueOpen");
        soundManager.DialogueClosed = Clip("DialogueClosed");
        soundManager.LevelComplete = Clip("LevelComplete");
        soundManager.LevelFailed = Clip("LevelFailed");

        ChartBoostHandler chartBoost = Make("ChartBoost").AddComponent<ChartBoostHandler>();
        chartBoost._chartboost = Make("ChartboostPopup", chartBoost.gameObject).transform;
        chartBoost.moreGames = "https://example.com/store/more-games";
        chartBoost.rateUs = "https://example.com/store/rate-us";

        MyPlayerPrefsHandler prefs = Make("Prefs").AddComponent<MyPlayerPrefsHandler>();
        // These fields hold the PlayerPrefs key names; the unlocked-levels key is stored as
        // "unlockedLevel", the name the tests read.
        prefs.playerCoins = "playerCoins";
        prefs.playerCash = "playerCash";
        prefs.currentLevel = "currentLevel";
        prefs.totalLevels = "totalLevels";
        prefs.unlockedLevels = "unlockedLevel";

        Make("DontDestroy").AddComponent<DEstroyHandler>();

        GameObject canvas = Make("Canvas");
        UICanvasHandler ui = canvas.AddComponent<UICanvasHandler>();
        ui._MainMenuHandler = canvas.AddComponent<MainMenuHandler>();
        ui._LinksHandler = canvas.AddComponent<LinksHandler>();
        ui._LevelSelectionHandler = canvas.AddComponent<LevelSelectionHandler>();
        ui._StoreHandler = canvas.AddComponent<StoreHandler>();
        ui._MissionSelectionHandler = canvas.AddComponent<MissionSelectionHandler>();
        canvas.AddComponent<MainMenuScriptHandler>();
        ui._LinksHandler.privacyPolicy = "https://example.com/privacy";
        ui._LinksHandler.moreGames = "https://example.com/more-games";
        ui._LinksHandler.rateUs = "https://example.com/rate-us";
        ui._LinksHandler.faceBook = "https://example.com/facebook";
        ui._LinksHandler.twitter = "https://example.com/twitter";
        ui._LinksHandler.youtube = "https://example.com/youtube";
        // Dialogs and the level screen start inactive; whether one is open shows in whether
        // GameObject.Find sees it.
        ui.SettingScreen = Make("Settings", canvas, false);
        ui.RateusScreen = Make("RateUs", canvas, false);
        ui.LSS = Make("LevelSelection", canvas, false);
        ui.LoadingScreen = Make("Loading", canvas, false);
        ui._MainMenuHandler._loading = ui.LoadingScreen.transform;
        ui._MainMenuHandler._exitDialog = Make("ExitDialog", canvas, false).transform;
        ui.Logo = Make("Logo", canvas);
        // Nine buttons, Level1 to Level9, under LevelSelection, each non-interactable with a Lock
        // as its only child (GetChild(0)) carrying its level number 1 to 9; _levels gets the same
        // nine transforms in order.
        ui.Levels = new GameObject[9];
        for (int i = 0; i < ui.Levels.Length; i++)
        {
            ui.Levels[i] = Make("Level" + (i + 1), ui.LSS);
            ui.Levels[i].AddComponent<Button>().interactable = false;
            Make("Lock", ui.Levels[i]).AddComponent<LevelSelectionLockHandler>().levelNo = i + 1;
        }
        ui._LevelSelectionHandler._levels = ui.Levels.Select(l => l.transform).ToArray();
    }

    /// <summary>
    /// Builds build index 1: eLevels has nine slots, but slot 0 is a bare inactive object with no
    /// LevelArchitecture, spawns or spots; slots 1 to 8 are built alike and start inactive.
    /// </summary>
    static void Gameplay()
    {
        GameplayScriptHandler game = Make("GameManager").AddComponent<GameplayScriptHandler>();
        game.ObjectiveTexts = Enumerable.Range(0, 9).Select(i => "Park the car, level " + i).ToArray();
        game.eLevels = new GameObject[9];
        game.eLevels[0] = Make("Level0", null, false);
        for (int i = 1; i < game.eLevels.Length; i++)
        {
            GameObject level = game.eLevels[i] = Make("Level" + i, null, false);
            // Spawn1 sits at local z 10 and Spawn2 at z 50 in a level at the origin, so a car
            // placed on them stands at world (0, 0, 10) or (0, 0, 50).
            level.AddComponent<LevelArchitecture>().PlayerSpawnPositions = new[] { Spot("Spawn1", level, 10), Spot("Spawn2", level, 50) };
            // One tagged object per trigger kind, each with a Collider, so the host's enter
            // command can find it and pass its collider.
            foreach (string tag in new[] { "Parking", "Hurdle", "SecondSpot" })
            {
                GameObject spot = Make(tag, level);
                spot.tag = tag;
                spot.AddComponent<Collider>();
            }
        }
        // Prefabs is an inactive root, so Car and Spark themselves never run scripts or show in
        // Find; Instantiate gives a clone no parent and the source's own active flag, so clones of
        // them come out active.
        GameObject prefabs = Make("Prefabs", null, false);
        GameObject car = Make("Car", prefabs);
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<ParkingHandler>();
        game.MainCars = new[] { car.transform };
        game.CarControls = Make("CarControls", null, false);
        game.CarControls.AddComponent<RCC_MobileButtons>();
        // The camera is active from the start, unlike the car controls.
        game.Rcc_Camera = Make("Camera").AddComponent<RCC_Camera>();
        game.ObjectiveScreen = Make("ObjectiveScreen", null, false);
        game._objectiveText = Make("ObjectiveText", game.ObjectiveScreen);
        game._objectiveText.AddComponent<Text>();
        game.Ok_Button = Make("OkButton", game.ObjectiveScreen);
        game.CompleteScreen = Make("CompleteScreen", null, false);
        game.FailScreen = Make("FailScreen", null, false);
        game.PauseScreen = Make("PauseScreen", null, false);
        game.GameCompleteScreen = Make("GameCompleteScreen", null, false);
        game.LoadingScreen = Make("LoadingScreen", null, false);

        CutSceneHandler cutScenes = game.cutSceneHandler = Make("CutScenes").AddComponent<CutSceneHandler>();
        cutScenes.FadeToBlackScreen = Make("Fade", cutScenes.gameObject, false);
        Make("FadeImage", cutScenes.FadeToBlackScreen).AddComponent<Animator>();
        // Nine inactive cut scenes, CutScene0 to CutScene8, as children of CutScenes.
        cutScenes.Cutscenes = Enumerable.Range(0, 9).Select(i => Make("CutScene" + i, cutScenes.gameObject, false)).ToArray();

        GameObject streetlight = Make("Streetlight");
        Light light = streetlight.AddComponent<Light>();
        light.intensity = 1;
        // The streetlight starts at intensity 1, and its control component is given that same
        // Light.
        streetlight.AddComponent<csLightIntancityControl>()._light = light;

        csPrefebMake sparkMaker = Make("SparkMaker").AddComponent<csPrefebMake>();
        sparkMaker.MakePrefeb = Make("Spark", prefabs).transform;
        // DeadTime is in seconds; Spark stays under the inactive Prefabs and serves as the
        // original to copy.
        sparkMaker.DeadTime = 2;
    }

    /// <summary>
    /// Parents first and sets localPosition after, so z is measured from the level rather than from
    /// the world.
    /// </summary>
    static Transform Spot(string name, GameObject level, float z)
    {
        Transform spot = Make(name, level).transform;
        spot.localPosition = new Vector3(0, 0, z);
        return spot;
    }
}
