// Plays Unity's part for the game: creates the scenes' root objects as the scenes would hold them,
// steps the frame loop, and reads typed lines, each one thing a player or developer does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LorviRa;
using LorviRa.Data.Configuration;
using LorviRa.Foundation.Base.TimeManagement;
using LorviRa.Foundation.Unity;
using LorviRa.Foundation.Unity.Configuration;
using LorviRa.Foundation.Unity.Logging;
using LorviRa.Overlay;
using LorviRa.Overlay.Analytics;
using LorviRa.Overlay.GamePlayRecording;
using LorviRa.Presentation;
using LorviRa.UserTutorial;
using TelreTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Builds the objects each scene would hold; the Main and Game roots are created inactive and
/// filled in before activation, so their components' Awake already sees the fields set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One frame of a 30 fps loop; every Host.Step call and every Wait below advances time in steps
    /// of this size.
    /// </summary>
    public const float Frame = 1f / 30f;

    /// <summary>
    /// The boot scene: Main with its two service containers and the overlays its UnityEvents
    /// initialise. Main's Awake starts the game once the object is activated.
    /// </summary>
    public static Main CreateBoot()
    {
        var root = new GameObject("Main");
        // Kept inactive while configuring: AddComponent on an active object runs Awake at once,
        // and Main's Awake would start the game before the containers and listeners below exist.
        root.SetActive(false);
        var main = root.AddComponent<Main>();
        main.buildSaveVersion = 5;
        main.enablePersistentDataBackuper = true;

        main.primaryServicesContainer = Child(root, "PrimaryServices");
        var configuration = main.primaryServicesContainer.AddComponent<UnityConfigurationManager>();
        // Every configuration asset under Resources/Configurations goes into the manager's list.
        configuration.configurations = Resources.LoadAll<ScriptableConfiguration>("Configurations").ToList();
        main.primaryServicesContainer.AddComponent<GameSoundService>();

        main.secondaryCommonServicesContainer = Child(root, "SecondaryServices");
        main.secondaryCommonServicesContainer.AddComponent<TimeManager>();
        main.secondaryCommonServicesContainer.AddComponent<UnityClock>();
        main.secondaryCommonServicesContainer.AddComponent<UnityInGameMessageLogger>();
        var burnTutorial = main.secondaryCommonServicesContainer.AddComponent<FoodBurnTutorialManager>();
        // The burn tip is a popup prefab, not an object of the scene.
        UnityEngine.Object.DestroyImmediate(burnTutorial.burnTutorial.gameObject);
        // The prefab loaded from the path GameManager.PrefabPath gives for its type takes the
        // place of the destroyed scene object.
        burnTutorial.burnTutorial = Resources.Load<Popup_TutorialSuite>(GameManager.PrefabPath(typeof(Popup_TutorialSuite)));

        var overlays = Child(root, "Overlays");
        var adjust = overlays.AddComponent<AnalyticsAdjust>();
        adjust.adjustEventsData = Resources.Load<AdjustScriptableObject>("Analytics/AnalyticsEvents");
        var devToDev = overlays.AddComponent<DevToDevAnalyticsManager>();
        var recorder = overlays.AddComponent<GameplayRecorder>();
        recorder.enable = true;
        recorder.maxStageToRecord = 3;
        recorder.logServerAddress = "127.0.0.1";
        var orderingLogger = overlays.AddComponent<OrderingSystemLogger>();
        orderingLogger.enable = true;
        var statistics = overlays.AddComponent<GameplayStatisticsTracker>();
        overlays.AddComponent<CrashlyticCustomErrorReporter>();

        // These listeners are added before the activation below, so they are already attached when
        // Main raises these events.
        main.onPrimaryServicesInitialized.AddListener(adjust.Init);
        main.onPrimaryServicesInitialized.AddListener(devToDev.Init);
        main.onMainInitialized.AddListener(recorder.Init);
        main.onMainInitialized.AddListener(orderingLogger.Init);
        main.onMainInitialized.AddListener(() => statistics.Init());
        main.onMainInitialized.AddListener(burnTutorial.Init);

        root.SetActive(true);
        return main;
    }

    /// <summary>
    /// Host.SceneRootsFactory points here, so it is called with a scene's name; a name other than
    /// the two below creates nothing.
    /// </summary>
    public static void Create(string scene)
    {
        if (scene == "SplashScreen")
        {
            new GameObject("SplashScreen").AddComponent<SplashScreen>();
        }
        else if (scene == "Game")
        {
            var root = new GameObject("Game");
            // Inactive for the same reason as the boot root: Game's fields are filled in before
            // its Awake can run.
            root.SetActive(false);
            var game = root.AddComponent<Game>();
            // Ordered by id so the list follows region ids, not the order in which Resources
            // returns the assets.
            game.regions = Resources.LoadAll<RegionConfig>("GameObjects/Regions").OrderBy(r => r.id).ToList();
            game.serveConvertor = Resources.Load<ConvertorConfig>("GameObjects/ConvertorConfigs/Serve");
            game.userSystemConfig = Resources.Load<UserSystemConfig>("GameObjects/UserSystemConfig");
            game.foodPrefab = Resources.Load<FoodPresenter>("GameObjects/Kitchen/Food");
            game.inGameConvertorChoice = Resources.Load<InGameConvertorChoice>("GameObjects/Kitchen/ConvertorChoice");
            game.inGameConvertorDisplayContentItem = Resources.Load<InGameConvertorDisplayContent>("GameObjects/Kitchen/ConvertorDisplayContent");
            game.purchaseSystem.gameObject.AddComponent<BazaarBridge>();
            game.videoAdConfig = new VideoAdConfig { provider = VideoAdConfig.Provider.Tapsell, activate = true, rewardInTime = 30, rewardInEnergy = 2 };
            root.AddComponent<AnalyticsManager>();
            root.AddComponent<GameNotifier>();
            root.AddComponent<GeneralInGameMessageHandler>();
            root.SetActive(true);
        }
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // worldPositionStays false leaves the child's local position, rotation and scale at their
        // defaults under the parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}

public static class Program
{
    public static void Main()
    {
        // Set first, before CreateBoot starts the game, so Scenes.Create is already in place for
        // any scene the game asks for.
        Host.SceneRootsFactory = Scenes.Create;
        Scenes.CreateBoot();
        // The splash lasts three seconds; the game shows its first screen once it has started.
        Wait(10f, () => Base.gameManager != null && Base.gameManager.CurrentState != null);

        string line;
        // Reads until a quit is requested or standard input ends, when ReadLine returns null.
        while (!Host.QuitRequested && (line = System.Console.ReadLine()) != null)
        {
            // Empty entries are removed, so repeated spaces do no harm; a blank line is skipped
            // without an echo.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            System.Console.WriteLine("> " + line.Trim());
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // A failing line, such as one with a missing argument or an unknown object name,
                // is logged, and the loop goes on to the next line.
                Debug.LogError(e);
            }
        }
        // At the end of input the application is still quit, unless a quit line already did it.
        if (!Host.QuitRequested) Host.ApplicationQuit();
    }

    public static void Run(string[] words)
    {
        // words[0] is the command and the rest are its arguments; a missing argument throws
        // IndexOutOfRangeException, which Main logs.
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "1.5" parse the same under every system locale.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                Tap(words[1], words[2], words.Skip(3).ToArray());
                // Two frames let the game respond to the tap before the next line is read.
                Wait(Scenes.Frame * 2);
                break;
            case "drag":
                Drag(words[1], words[2]);
                Wait(Scenes.Frame * 2);
                break;
            case "console":
                System.Console.WriteLine(TelreTro.Console.Commands.Run(words[1], words[2], words.Skip(3).ToArray()));
                Wait(Scenes.Frame * 2);
                break;
            case "screen":
                // screen only reads the objects and steps no frame.
                System.Console.WriteLine(Screen());
                break;
            case "quit":
                Host.ApplicationQuit();
                break;
            default:
                System.Console.WriteLine("Unknown line; use wait, tap, drag, console, screen or quit.");
                break;
        }
    }

    public static void Wait(float seconds, Func<bool> until = null)
    {
        // Time passes in whole frames: Wait(1) steps about 30 of them, since the float sum of 1/30
        // may end just under or just over 1. until is checked before each step, so a condition
        // that is already true steps nothing.
        for (float passed = 0; passed < seconds && !Host.QuitRequested; passed += Scenes.Frame)
        {
            if (until != null && until()) return;
            Host.Step(Scenes.Frame);
        }
    }

    /// <summary>The open popups from the bottom up, then the state: where typed targets are looked for.</summary>
    private static List<GameState> Open()
    {
        // Every GameState object other than the current state counts as a popup; the list
        // FindObjectsOfType returns is reversed.
        var open = UnityEngine.Object.FindObjectsOfType<GameState>().Where(s => s != Base.gameManager.CurrentState).ToList();
        open.Reverse();
        // The current state goes last, so popups are searched before it; it is left out only while
        // no state is set.
        if (Base.gameManager.CurrentState != null) open.Add(Base.gameManager.CurrentState);
        return open;
    }

    /// <summary>
    /// The object with that name in the open popups (top first), then the state; "NAME#N" picks the
    /// Nth of several with the same name (active ones first).
    /// </summary>
    private static GameObject Find(string name)
    {
        int index = 1;
        int mark = name.LastIndexOf('#');
        // mark > 0 keeps a name that starts with '#' whole. "Button#2" gives the name "Button" and
        // index 2. A suffix that is not a number leaves the name whole, but TryParse sets index to
        // 0, so the state-name match below is skipped and Skip(-1) skips nothing.
        if (mark > 0 && int.TryParse(name.Substring(mark + 1), out index))
            name = name.Substring(0, mark);
        foreach (var state in Open())
        {
            // A state or popup whose own name starts with the text is returned itself, but only
            // when no later match was asked for.
            if (state.name.StartsWith(name) && index == 1) return state.gameObject;
            // true includes inactive children; OrderBy is stable, so active matches come first in
            // hierarchy order and inactive ones follow.
            var found = state.GetComponentsInChildren<Transform>(true).Where(t => t.name == name)
                .OrderBy(t => t.gameObject.activeInHierarchy ? 0 : 1).Skip(index - 1).FirstOrDefault();
            if (found != null) return found.gameObject;
        }
        throw new ArgumentException("No object named '" + name + "' in the open state or popups.");
    }

    private static void Tap(string target, string method, string[] args)
    {
        var targetObject = Find(target);
        var button = targetObject.GetComponent<Selectable>();
        // A Selectable that is not interactable is reported, and no handler is called.
        if (button != null && !button.interactable)
        {
            System.Console.WriteLine("'" + target + "' is not interactable.");
            return;
        }
        // The first component, in GetComponents order, with a method of that name and argument
        // count handles the tap.
        foreach (var component in targetObject.GetComponents<MonoBehaviour>())
        {
            var handler = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            if (handler == null) continue;
            // Each typed argument is converted to its parameter's type: enums by name, ignoring
            // case, and others with Convert.ChangeType in the invariant culture, so "tap Button
            // Select 2" passes 2 to an int parameter. A failed conversion throws, and Main logs
            // it.
            var values = handler.GetParameters()
                .Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i], true)
                    : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            handler.Invoke(component, values);
            return;
        }
        // Reached only when no component has a method with this name and argument count.
        throw new ArgumentException("'" + target + "' has no handler " + method + " with " + args.Length + " arguments.");
    }

    private static void Drag(string from, string to)
    {
        var source = Find(from);
        var destination = Find(to);
        // The event has no EventSystem; position is the destination's transform position and
        // pressPosition the source's, with z dropped in the conversion to Vector2.
        var data = new PointerEventData(null) { position = destination.transform.position, pressPosition = source.transform.position };
        foreach (var h in source.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        // One frame passes between begin and drag and another between drag and end.
        Host.Step(Scenes.Frame);
        foreach (var h in source.GetComponents<IDragHandler>()) h.OnDrag(data);
        Host.Step(Scenes.Frame);
        foreach (var h in source.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
    }

    private static string Screen()
    {
        var lines = new List<string>();
        foreach (var state in Open())
        {
            lines.Add((state == Base.gameManager.CurrentState ? "State: " : "Popup: ") + state.GetType().Name);
            // Without true, GetComponentsInChildren skips inactive Text objects, so only texts in
            // active objects are listed, and empty ones are dropped as well.
            foreach (var text in state.GetComponentsInChildren<Text>())
                if (!string.IsNullOrEmpty(text.text)) lines.Add("  " + text.name + ": " + text.text);
        }
        return string.Join(Environment.NewLine, lines);
    }
}
