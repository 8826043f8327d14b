/*
 * Builds each game scene in code: Register gives Engine one builder method per scene, and a
 * builder creates GameObjects with Make, adds components and fills script fields, private ones
 * through Wire by reflection. An object must exist before it is wired or bound, so a component is
 * added before NewButton takes its methods as listeners, and a parent is made before its children.
 * Names matter, since Commands finds objects by name, and the repeated Menu buttons are told apart
 * only by which dialog is active. GamePlay holds two levels whose bays come from Bay<T> and line
 * up with the car's wheel markers.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as the scene files would hold them: objects, components and the
/// inspector fields of every script, with blank placeholder sprites and materials.
/// </summary>
public static class Scenes
{
    static bool registered;

    /// <summary>Registers MainMenu, LevelSelection and GamePlay, in build order.</summary>
    public static void Register()
    {
        // The flag makes every call after the first return at once, so each scene is added only
        // once.
        if (registered) return;
        registered = true;
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("LevelSelection", LevelSelection);
        Engine.AddScene("GamePlay", GamePlay);
    }

    static void MainMenu()
    {
        Make("Environment").AddComponent<DontDestroy>();
        Make("InAppLock").AddComponent<InAppLock>();
        GameObject canvas = Make("Canvas");
        Make("Title", canvas, ui: true).AddComponent<TitileScaling>();
        Settings(canvas);
    }

    static void LevelSelection()
    {
        GameObject canvas = Make("Canvas");
        LevelSelectionScript script = Make("LevelSelection").AddComponent<LevelSelectionScript>();
        GameObject background = Make("LevelSelectionBG", canvas);
        GameObject buttons = Make("LevelButtons", background);
        Button[] levels = new Button[2];
        for (int i = 0; i < levels.Length; i++)
        {
            // A fresh copy per pass: the lambda captures level rather than i, because a for loop's
            // i is one shared variable that ends at 2, so every button would select level 3.
            int level = i + 1;
            levels[i] = NewButton("Level" + level, buttons, () => script.SelectLevelOnClick(level));
            Make("Level" + level + "Lock", levels[i].gameObject).AddComponent<Image>();
        }
        Image loading = Make("LoadingBG", canvas).AddComponent<Image>();
        Image bar = Make("LoadingBar", loading.gameObject).AddComponent<Image>();
        bar.fillAmount = 0;
        Make("LoadingWheel", loading.gameObject, ui: true).AddComponent<LoadingWheelRotation>();
        // Names alternate with values, as Wire reads them in pairs; islocked starts true.
        Wire(script, "nextScene", GameScenes.GamePlay, "previousScene", GameScenes.MainMenu, "levelButton", levels,
            "backButton", NewButton("Back", canvas, null), "LevelSelectionBG", background, "levelButtonBG", buttons,
            "loadingBG", loading, "loadingSlider", bar, "islocked", true);
    }

    static void GamePlay()
    {
        // Made first, because the NewButton calls below pass its methods as delegates, which need
        // this instance.
        GameController game = Make("GameController").AddComponent<GameController>();
        GameObject canvas = Make("Canvas");
        Settings(canvas);

        // The HUD, the two cars' controls and the dialogs.
        GameObject controls = Make("Controls", canvas);
        GameObject controls2 = Make("Controls2", canvas);
        // Controls2 starts fully transparent; its CanvasGroup is fetched again with GetComponent
        // for the players list, while Controls gets its own there.
        controls2.AddComponent<CanvasGroup>().alpha = 0;
        GameObject panel = Make("InstructionPanel", canvas, ui: true);
        // The dialogs start inactive, so their children, such as the Menu buttons, are not
        // activeInHierarchy and Click ignores them until a dialog is shown.
        GameObject complete = Make("LevelComplete", canvas, active: false);
        GameObject gameComplete = Make("GameComplete", canvas, active: false);
        GameObject fail = Make("LevelFail", canvas, active: false);
        GameObject pause = Make("PauseDialog", canvas, active: false);
        // Indexes 0 to 2 hold the level-complete stars and 3 to 5 the game-complete ones; the pass
        // with i = 0 puts Star1 at 0 and GameStar1 at 3.
        GameObject[] stars = new GameObject[6];
        for (int i = 0; i < 3; i++)
        {
            stars[i] = Make("Star" + (i + 1), complete, active: false);
            stars[i + 3] = Make("GameStar" + (i + 1), gameComplete, active: false);
        }
        NewButton("Next", complete, game.NextLevel);
        NewButton("Menu", complete, game.MainMenu);
        // Three buttons are named Menu; only the one under the dialog that is active can be
        // clicked by name.
        NewButton("Menu", gameComplete, game.MainMenu);
        NewButton("Retry", fail, game.RetryLevel);
        NewButton("Menu", fail, game.MainMenu);
        NewButton("Resume", pause, game.ResumeGame);
        NewButton("Pause", canvas, game.PauseGame);
        NewButton("AddTime", canvas, game.AddTimer);
        NewButton("GameOver", canvas, game.GameOverDialog);
        GameObject reason = Make("Reason", fail, active: false);
        game.dialogs = new Dialogs
        {
            levelComplete = complete, gameComplete = gameComplete, levelFail = fail, gamePause = pause,
            loadingScreen = Make("LoadingScreen", canvas, active: false), reasonObject = reason,
            timerText = NewText("TimerText", canvas, "0:00"), coinsText = NewText("CoinsText", canvas, "0"),
            instructionText = NewText("InstructionText", panel, "..."), levelFailReasonText = reason.AddComponent<Text>()
        };
        GameObject sounds = Make("Sounds");
        game.sounds = new Sounds
        {
            countDown = Make("CountDownSound", sounds, active: false), levelComplete = Make("LevelCompleteSound", sounds, active: false),
            levelFail = Make("LevelFailSound", sounds, active: false), backgroundLoops = new[] { Make("BackgroundMusic", sounds) }
        };

        // The cars, the cameras, the minimap and the cutscene logic.
        GameObject animationCamera = Make("AnimationCamera");
        bl_MiniMap miniMap = Make("MiniMap").AddComponent<bl_MiniMap>();
        GameObject car = Make("Car", tag: "Player");
        Box(car, 2, 1, 4);
        car.AddComponent<Rigidbody>();
        RCC_CarControllerV3 carController = car.AddComponent<RCC_CarControllerV3>();
        Player player = car.AddComponent<Player>();
        // The shared RCC_Settings instance rather than a new one, so every holder of Instance sees
        // the same steering and tilt flags.
        player.rccSetting = RCC_Settings.Instance;
        Wire(player, "animationCamera", animationCamera, "blMiniMap", miniMap);
        // The wheel markers sit at x ±0.8 and z ±1.5 from the car, the same offsets Bay uses for
        // its FL and RR boxes. With the car at a bay centred on (20, 0, 0), WheelFL is at (19.2,
        // 0, 1.5), inside the 1-unit box there.
        Box(Make("WheelFL", car, -0.8f, 0, 1.5f, tag: "PlayerWheelFLCollider"), 0.4f, 0.6f, 0.6f);
        Box(Make("WheelRR", car, 0.8f, 0, -1.5f, tag: "PlayerWheelRRCollider"), 0.4f, 0.6f, 0.6f);
        GameObject body = Make("CarBody", car);
        body.AddComponent<Renderer>().material = new Material { name = "plain_paint" };
        // The second player's car starts inactive.
        GameObject car2 = Make("Car2", active: false);
        car2.AddComponent<RCC_CarControllerV3>();
        // The main camera follows the first car's controller.
        Make("MainCamera").AddComponent<RCC_Camera>().playerCar = carController;
        GameLogic logic = Make("GameLogic").AddComponent<GameLogic>();
        Wire(logic, "controls", controls);
        // Tagged so it can be found by tag; its Image starts fully transparent, and ScreenFader
        // tweens that alpha to 1 and back to 0.
        GameObject fader = Make("Fader", canvas, ui: true, tag: "FaderObject");
        fader.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        fader.AddComponent<ScreenFader>();

        // The fuel bar and its station.
        GameObject fuel = Make("FuelBar", canvas, tag: "FuelBarGameObject");
        GameObject alert = Make("FuelAlert", fuel, ui: true);
        // The alert sits at anchored y 950 and the refilled dialog at -400, which matches the
        // YAxisStartVal set on its LeanTweenMove below.
        alert.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 950);
        GameObject refilled = Make("FuelRefilled", fuel, ui: true, active: false);
        refilled.AddComponent<Image>();
        refilled.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -400);
        LeanTweenMove refilledMove = refilled.AddComponent<LeanTweenMove>();
        refilledMove.YAxisStartVal = -400;
        // The fuel station has no parent, so it sits at (0, 0, 60) outside both levels; its
        // trigger is then disabled.
        GameObject station = Bay<FuelParking>("FuelStation", null, 0, 60, canvas, miniMap);
        station.GetComponent<BoxCollider>().enabled = false;
        Wire(fuel.AddComponent<FuelBar>(), "fuelImageFill", Make("FuelFill", fuel).AddComponent<Image>(),
            "fuelAlertText", NewText("FuelAlertText", alert, ""), "fuelRefilledDialog", refilled, "fuelAlertDialog", alert,
            "fuelStationList", new[] { station }, "isUserFuelBar", true);
        GameObject quickTimer = Make("QuickTimer", canvas, active: false);
        Wire(quickTimer.AddComponent<Timer>(), "timerText", NewText("QuickTimerText", quickTimer, "00:00"));

        // Level 1: a passenger bay, a checkpoint and a parking-only bay; a passenger on the road and water.
        GameObject levels = Make("Levels");
        GameObject level1 = Make("Level1", levels);
        GameObject spawn1 = Make("SpawnPoint1", Make("SpawnPoint1Parent"));
        // Bays are placed relative to their level: level 1's objects are around z 0, and level 2's
        // are from z 100 to 104.
        GameObject passengerBay = Bay<Parking>("PassengerBay", level1, 20, 0, canvas, miniMap);
        // Bay<T> leaves gameLogic unset, so each Parking bay gets it here.
        Wire(passengerBay.GetComponent<Parking>(), "gameLogic", logic);
        GameObject passengers = Make("Passengers", level1, tag: "PassengerParent");
        Transform passengerTarget = Make("PassengerTarget", level1, 19, 0, 1).transform;
        // Both passengers start inactive beside the bay at (20, 0, 0) and share one target at (19,
        // 0, 1).
        Passenger("Passenger1", passengers, 22, 4, passengerTarget);
        Passenger("Passenger2", passengers, 18, 4, passengerTarget);
        GameObject checkPoint = Make("CheckPoint", level1, 40, 0, 0);
        Box(checkPoint, 4, 4, 1);
        checkPoint.AddComponent<CheckPoint>();
        GameObject parkingBay = Bay<Parking>("ParkingBay", level1, 60, 0, canvas, miniMap);
        // The passenger bay keeps isParkingOnly at its default; this bay and Level2Bay set it to
        // true.
        Wire(parkingBay.GetComponent<Parking>(), "gameLogic", logic, "isParkingOnly", true);
        Box(Make("RoadPassenger", level1, 0, 0, 30, tag: "PickUp"), 1, 2, 1);
        Box(Make("Water", level1, 0, 0, -30, tag: "Water"), 10, 1, 10);

        // Level 2: the level-start cutscene, a door, a popup and a parking-only bay.
        GameObject level2 = Make("Level2", levels);
        // Spawn points hang under their own parents outside the levels; level 2's is at z 100,
        // four units short of StartMarker.
        GameObject spawn2 = Make("SpawnPoint2", Make("SpawnPoint2Parent"), 0, 0, 100);
        GameObject startMarker = Make("StartMarker", level2, 0, 0, 104);
        GameObject startPassengers = Make("StartPassengers", level2, tag: "PassengerParent");
        Passenger("StartPassenger1", startPassengers, 3, 104, Make("StartPassengerTarget", level2, 1, 0, 101).transform);
        Wire(Make("Door", Make("DoorFrame", level2, 40, 0, 100)).AddComponent<DoorOpenByLeanTween>(), "ZAxisEndVal", 3f);
        Wire(Make("Popup", level2, active: false).AddComponent<HideObject>(), "timeToHide", 3f);
        GameObject level2Bay = Bay<Parking>("Level2Bay", level2, 20, 100, canvas, miniMap);
        Wire(level2Bay.GetComponent<Parking>(), "gameLogic", logic, "isParkingOnly", true);
        GameObject splines = Make("Splines");
        Wire(splines.AddComponent<SplineLevelManager>(), "splineArray", new[] { Make("Spline1", splines), Make("Spline2", splines) });
        GameObject decorations = Make("Decorations");

        game.nextScene = GameScenes.GamePlay;
        game.previousScene = GameScenes.MainMenu;
        // Car is paired with Controls and Car2 with Controls2; Controls gets its CanvasGroup here,
        // and Controls2 reuses the one added earlier with alpha 0.
        game.players = new[]
        {
            new PlayerList { playerObject = car, playerControls = controls.AddComponent<CanvasGroup>() },
            new PlayerList { playerObject = car2, playerControls = controls2.GetComponent<CanvasGroup>() }
        };
        // Two playable levels, matching the two entries of levelDetail below.
        game.playableLevels = 2;
        game.levelWinTime = 1;
        game.levelFailTime = 1;
        game.gameDebugging = new GameDebugging();
        game.levelDetail = new[]
        {
            Level(level1, spawn1, 2, 30, Objective(passengerBay, false, "Park in the passenger bay"),
                Objective(checkPoint, false, "Drive through the checkpoint"), Objective(parkingBay, true, "Park in the bay")),
            Level(level2, spawn2, 20, 0, Objective(startMarker, false, "Your passengers are boarding"),
                Objective(level2Bay, false, "Park in the bay"))
        };
        // The remaining GameController fields are set through Wire by name; the two materials
        // differ only in their names.
        Wire(game, "gameLevels", levels, "fuelBarObject", fuel, "carBody", body, "levelCompletionStars", stars,
            "decorationObjs", decorations, "decoratedMaterial", new Material { name = "decorated_paint" }, "showGameOverReson", true);
    }

    /// <summary>A settings panel: the sound button and the three control buttons.</summary>
    static void Settings(GameObject canvas)
    {
        // Called by both MainMenu and GamePlay, so each scene gets its own Settings panel under
        // its canvas.
        GameObject panel = Make("Settings", canvas);
        // The component comes first so that its methods can be bound to the buttons below.
        GameSettingScript settings = panel.AddComponent<GameSettingScript>();
        Wire(settings, "gameSettingUI", new GameSettingUI
        {
            soundOnOffSprite = Sprites("sound_off", "sound_on"), soundBtn = NewButton("Sound", panel, settings.SoundOnOffMethod),
            arrowBtn = NewButton("Arrow", panel, settings.ArrowSelected), tiltBtn = NewButton("Tilt", panel, settings.TiltSelected),
            steeringBtn = NewButton("Steering", panel, settings.SteeringSelected),
            selectedUnselectedSprite = Sprites("circle_unselected", "circle_selected")
        });
    }

    /// <summary>
    /// A parking bay, or a fuel station: its trigger, the two wheel markers, where the car is put,
    /// its map item, its crowd and its circle on the HUD. A car at the bay's centre has both wheels
    /// in the markers.
    /// </summary>
    static GameObject Bay<T>(string name, GameObject parent, float x, float z, GameObject canvas, bl_MiniMap miniMap) where T : MonoBehaviour
    {
        // The bay's trigger is 6 wide, 2 high and 8 long around its local origin.
        GameObject bay = Make(name, parent, x, 0, z);
        Box(bay, 6, 2, 8);
        GameObject item = Make(name + "MapItem", bay);
        // The map icon goes under the minimap object, while the map item stays on the bay.
        item.AddComponent<bl_MiniMapItem>().icon = Make(name + "Icon", miniMap.gameObject);
        GameObject circleParent = Make(name + "UI", canvas);
        // FL at (-0.8, 0, 1.5) and RR at (0.8, 0, -1.5) mirror the car's WheelFL and WheelRR
        // offsets; each marker box is 1 unit each way.
        Wire(bay.AddComponent<T>(), "parkingFL", Box(Make(name + "FL", bay, -0.8f, 0, 1.5f), 1, 1, 1),
            "parkingRR", Box(Make(name + "RR", bay, 0.8f, 0, -1.5f), 1, 1, 1), "blMiniMapItemObj", item,
            "playerPositionTarget", Make(name + "Target", bay), "otherObjects", Make(name + "Crowd", bay),
            "parkingParent", circleParent, "parkingCircle", Make(name + "Circle", circleParent).AddComponent<Image>());
        return bay;
    }

    static void Passenger(string name, GameObject parent, float x, float z, Transform target)
    {
        // Each passenger starts inactive, with an Animator and a speed of 1.
        GameObject passenger = Make(name, parent, x, 0, z, active: false);
        passenger.AddComponent<Animator>();
        Wire(passenger.AddComponent<Person>(), "targetPosition", target, "speed", 1f);
    }

    /// <summary>
    /// Bundles a level's object, spawn point, time limit and objectives; minutes and seconds are
    /// kept apart, so 2, 30 means 2:30.
    /// </summary>
    static LevelDetail Level(GameObject level, GameObject spawn, int minutes, int seconds, params LevelObjective[] objectives) => new LevelDetail
    {
        levelObject = level, primaryPlayer = new PrimaryPlayer { spawnPoint = spawn.transform },
        levelTimeSettings = new LevelTimeSettings { minutes = minutes, seconds = seconds }, levelObjectives = objectives
    };

    static LevelObjective Objective(GameObject finishPoint, bool hidePrevious, string instruction) =>
        new LevelObjective { finishPoint = finishPoint, hidePreviousObjective = hidePrevious, objectiveInstruction = instruction };

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0,
        bool ui = false, bool active = true, string tag = "Untagged")
    {
        // ui: true builds the object with a RectTransform in place of the plain Transform.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // A null parent leaves the object at the scene root.
        go.transform.SetParent(parent?.transform);
        // A local position, so under a parent x, y and z are offsets from it.
        go.transform.localPosition = new Vector3(x, y, z);
        go.tag = tag;
        go.SetActive(active);
        return go;
    }

    static BoxCollider Box(GameObject go, float x, float y, float z)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        return box;
    }

    /// <summary>A button with its image; the click calls what the scene wired to it.</summary>
    static Button NewButton(string name, GameObject parent, Action onClick)
    {
        GameObject go = Make(name, parent, ui: true);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        // A null action adds no listener, which leaves a button that does nothing when clicked.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Text NewText(string name, GameObject parent, string text)
    {
        Text label = Make(name, parent, ui: true).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Sprite[] Sprites(params string[] names) => Array.ConvertAll(names, n => new Sprite { name = n });

    /// <summary>Sets inspector fields by name, private ones too, as a scene file does.</summary>
    static void Wire(object target, params object[] fieldsAndValues)
    {
        // Pairs are read two at a time, with the name at i and its value at i + 1. An unknown name
        // makes GetField return null and the call throw, and an odd count runs past the end of the
        // array.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
            target.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fieldsAndValues[i + 1]);
    }
}
