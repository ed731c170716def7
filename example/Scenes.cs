// The host's part, as the Unity editor's project would hold it: the layer names, the prefabs, the
// scenes of the build list with their inspector values, built in code (art is blank), and the steps
// of the command line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Object = UnityEngine.Object;

/// <summary>
/// Register fills in the layer names, the prefabs and the build list once. Step then turns each
/// command-line word into one of five things: a saved setting, a scene load, a pedal speed, a run
/// of frames or a public method call on a live component.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names are kept in the same order as the five scene builders that Register adds to the
    /// build list, because Load passes a name's index as the build index: MainMenu is 0, Town 1,
    /// Town_Highway 2, Town_Highway_Night 3 and Arena 4.
    /// </summary>
    public static readonly string[] names = { "MainMenu", "Town", "Town_Highway", "Town_Highway_Night", "Arena" };
    /// <summary>
    /// Filled inside Host.Assets in Register, so these AI cars stay prefabs; every Arena build
    /// hands this same array to its ArenaHandler.
    /// </summary>
    static GameObject[] aiCars;

    public static void Register()
    {
        // A second call returns here, so the resources are not registered again and the build list
        // does not gain a second set of five scenes.
        if (SceneManager.buildList.Count > 0)
            return;
        // Truck and TrafficCar look these names up with LayerMask.NameToLayer, so they are set
        // before any prefab or scene is built.
        LayerMask.layerNames[0] = "Default";
        LayerMask.layerNames[8] = "Vehicle";
        LayerMask.layerNames[9] = "TrafficCar";
        // Everything built in this block is an asset kept out of the scene and never woken; it is
        // reached only through Resources.Load or the aiCars field.
        Host.Assets(() =>
        {
            // Nine trucks, Truck1 to Truck8 and then Truck10, as many as the showroom's nine
            // prices; there is no Truck9.
            foreach (string truck in Enumerable.Range(1, 8).Select(i => "Truck" + i).Concat(new[] { "Truck10" }))
                Resources.Register("PlayerVehicles/" + truck, Truck(truck));
            Resources.Register("Taken Points", Label("Taken Points", null).gameObject);
            Resources.Register("LightShaft", Make("LightShaft"));
            aiCars = new[] { "Rex", "Vera", "Bolt" }.Select(AICar).ToArray();
        });
        // Each gameplay entry passes the flags highway, night and arena; the Town scene clears all
        // three, and only Town_Highway_Night sets night.
        SceneManager.buildList.AddRange(new Action[] { MainMenu, () => Gameplay(false, false, false),
            () => Gameplay(true, false, false), () => Gameplay(true, true, false), () => Gameplay(false, false, true) });
    }

    /// <summary>
    /// Array.IndexOf gives -1 for a name not in the list, so callers pass only known names, as Step
    /// does. Called between frames, LoadLevel builds and wakes the scene before returning.
    /// </summary>
    public static void Load(string scene) { Application.LoadLevel(Array.IndexOf(names, scene)); }

    /// <summary>One step of the command line: Key=Value, a scene name, drive:N, wait:N or Type.Method.</summary>
    public static void Step(string step)
    {
        // pair has exactly two parts only when the step holds a single '=', so a step with two '='
        // signs falls through to the later tests.
        string[] pair = step.Split('=');
        // Only the first ':' splits, so "wait:1.5" gives "wait" and "1.5", while a step with no
        // ':' leaves the whole step in word[0]. drive:12 sets the Player-tagged truck's pedal to
        // 12 m/s, and wait:2 runs Math.Round(2 × 50) = 100 frames at the default targetFrameRate
        // of 50. Both parse with the invariant culture, so the dot is the decimal mark.
        string[] word = step.Split(new[] { ':' }, 2);
        // The '=' test comes first, so "Coins=500" stores the int 500 and "Name=Ann" stores a
        // string; a value that parses as an int is never saved as a string.
        if (pair.Length == 2 && int.TryParse(pair[1], out int number))
            PlayerPrefs.SetInt(pair[0], number);
        else if (pair.Length == 2)
            PlayerPrefs.SetString(pair[0], pair[1]);
        else if (names.Contains(step))
            Load(step);
        else if (word[0] == "drive")
            GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>().pedal = float.Parse(word[1], CultureInfo.InvariantCulture);
        else if (word[0] == "wait")
            Host.Run(float.Parse(word[1], CultureInfo.InvariantCulture));
        else
        {
            // A button press: the public method of the scene's active component of that type.
            string[] call = step.Split('.');
            // Looked up by full name in the assembly of the game's scripts, so a bare class name
            // finds only types outside any namespace.
            Type type = typeof(VehicleList).Assembly.GetType(call[0]);
            Object target = type == null ? null : Object.FindObjectOfType(type);
            // A missing type, no active instance or no public method of that name each stops the
            // run with this exception, which names the step.
            if (target == null || type.GetMethod(call[1]) == null)
                throw new ArgumentException("No such step here: " + step);
            // The method is invoked with no arguments, so only a public parameterless method can
            // be called this way.
            type.GetMethod(call[1]).Invoke(target, null);
        }
    }

    /// <summary>
    /// The object goes wherever the current build puts it: into the scene while a scene is built,
    /// or among the assets inside Host.Assets. Its local y is always 0, and with no parent, x and z
    /// are world positions.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent)
            go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, 0, z);
        return go;
    }

    /// <summary>
    /// The empty default leaves the label blank until a script writes to it.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The height is always 2; a trigger lets cars pass through a pickup while still raising
    /// trigger events.
    /// </summary>
    static void Box(GameObject go, float width, float length, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, 2, length);
        box.isTrigger = trigger;
    }

    /// <summary>
    /// The tag doubles as the name because scripts recognise pickups by tag; for example,
    /// Pickup("Battery", 160) is a 2 by 2 trigger tagged Battery at z 160.
    /// </summary>
    static GameObject Pickup(string tag, float z, float x = 0)
    {
        GameObject pickup = Make(tag, null, x, z, tag);
        Box(pickup, 2, 2, true);
        return pickup;
    }

    static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }

    /// <summary>
    /// The truck is tagged Player, which is how the drive step finds the spawned truck. For the
    /// wheels, even i gives x -1 and odd i gives x 1, and i below 2 puts a wheel at z 1.5, so wheel
    /// 0 sits at (-1, 1.5) and wheel 3 at (1, -1.5). The lights at 2.5 and the trail at -2.5 sit at
    /// the two ends of the 5-long box.
    /// </summary>
    static GameObject Truck(string name)
    {
        GameObject truck = Make(name, tag: "Player");
        truck.layer = LayerMask.NameToLayer("Vehicle");
        truck.AddComponent<Rigidbody>();
        Box(truck, 2, 5);
        // The controller is added after the Rigidbody so that it finds the Rigidbody when it
        // wakes.
        truck.AddComponent<RCCCarControllerV2>();
        truck.AddComponent<VehicleCameraConfig>();
        for (int i = 0; i < 4; i++)
        {
            GameObject wheel = Make("Wheel", truck, i % 2 == 0 ? -1 : 1, i < 2 ? 1.5f : -1.5f);
            wheel.AddComponent<WheelCollider>();
            wheel.AddComponent<RCCWheelCollider>();
        }
        Make("Head light", truck, -0.8f, 2.5f).AddComponent<Light>();
        Make("Head light", truck, 0.8f, 2.5f).AddComponent<Light>();
        Make("Trail", truck, 0, -2.5f).AddComponent<TrailRenderer>();
        Make("Cockpit", truck, 0, 0.5f).AddComponent<RCCCockpitCamera>();
        return truck;
    }

    /// <summary>
    /// The object is named "AI Rex", but AIName keeps just "Rex"; no tag or layer is set. The Name
    /// Tag turns only once its cam is set.
    /// </summary>
    static GameObject AICar(string name)
    {
        GameObject car = Make("AI " + name);
        car.AddComponent<Rigidbody>();
        Box(car, 2, 4);
        car.AddComponent<SAICSmartAICar>().AIName = name;
        Make("Name Tag", car).AddComponent<AINameTag>();
        return car;
    }

    /// <summary>
    /// Builds the showroom: a standing preview truck, the handler's buttons and labels under one
    /// canvas, and its camera.
    /// </summary>
    static void MainMenu()
    {
        Make("Vehicle List").AddComponent<VehicleList>();
        Showroom showroom = Make("Showroom").AddComponent<Showroom>();
        showroom.spawnTransform = Make("Showroom Spawn").transform;
        // The preview truck placed in the scene: the first one, standing.
        var preview = (GameObject)Object.Instantiate(Resources.Load("PlayerVehicles/Truck1", typeof(GameObject)), Vector3.zero, Quaternion.identity);
        // Keeps the pedal from moving the preview truck.
        preview.GetComponent<RCCCarControllerV2>().canControl = false;

        ShowroomHandler handler = Make("Showroom Handler").AddComponent<ShowroomHandler>();
        handler.highwayForbiddenCarIDs = new[] { 6, 8 };
        // Nine prices, one for each registered truck.
        handler.vehiclePrices = new[] { 0, 500, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };
        GameObject canvas = Make("Showroom Canvas");
        handler.selectButton = Label("Select", canvas, "Select").gameObject;
        handler.cantSelectThisVehicle = Label("Highway Forbidden", canvas, "Not allowed on the highway").gameObject;
        handler.buyThisVehicle = Make("Buy", canvas);
        handler.priceLabel = Label("Price", handler.buyThisVehicle);
        handler.notEnoughCoins = Make("Not Enough Coins", canvas);
        Label("Message", handler.notEnoughCoins);
        // The popup is set inactive while the scene is built, so Host.Load does not wake its
        // Message label.
        handler.notEnoughCoins.SetActive(false);
        GameObject cam = Make("Showroom Camera");
        handler.showroomCamera = cam.AddComponent<Camera>();
        cam.AddComponent<FlareLayer>();
    }

    /// <summary>
    /// Every gameplay scene gets a camera rig, a spawner, the HUD and the road pickups. The highway
    /// pools are added only when highway is set, and the arena parts only when arena is set.
    /// </summary>
    static void Gameplay(bool highway, bool night, bool arena)
    {
        Make("Vehicle List").AddComponent<VehicleList>();
        // The rig is tagged MainCamera; the actual Camera is a child placed 3 behind it.
        GameObject rig = Make("Main Camera", tag: "MainCamera");
        rig.AddComponent<VehicleCamera>();
        rig.AddComponent<ProtectCameraFromWallClip>();
        GameObject cam = Make("Camera", rig, 0, -3);
        cam.AddComponent<Camera>();
        cam.AddComponent<FlareLayer>();
        Make("Sun").AddComponent<Light>().flare = new Flare();

        SceneVehicleSpawner spawner = Make("Spawn Point").AddComponent<SceneVehicleSpawner>();
        // The Arena scene passes false for both flags, so it spawns in free-roam mode by day.
        spawner._gameType = highway ? SceneVehicleSpawner.GameType.highwayMode : SceneVehicleSpawner.GameType.freeRoamMode;
        spawner._dayType = night ? SceneVehicleSpawner.DayType.night : SceneVehicleSpawner.DayType.day;

        MenuHandlerGameplay menu = Make("Gameplay Menu").AddComponent<MenuHandlerGameplay>();
        menu.gameplayCanvas = Make("Gameplay Canvas");
        // The two Sliders and the Coins label are what Program prints for a gameplay scene.
        menu.totalEnergyBar = Make("Energy", menu.gameplayCanvas).AddComponent<Slider>();
        menu.nosBar = Make("Nos", menu.gameplayCanvas).AddComponent<Slider>();
        menu.totalPointsLabel = Label("Coins", menu.gameplayCanvas);
        menu.overSpeedBar = Make("Over Speed Bar", menu.gameplayCanvas).AddComponent<Animator>();
        Label("Over Speed", menu.overSpeedBar.gameObject);
        menu.soundSprite = Make("Sound Button", menu.gameplayCanvas).AddComponent<Image>();
        menu.soundsONSprite = new Sprite { name = "Sound On" };
        menu.soundsOFFSprite = new Sprite { name = "Sound Off" };
        menu.gameoverCanvas = Make("Game Over Canvas");
        Label("Total", menu.gameoverCanvas).gameObject.AddComponent<DisplayTotal>();
        // Both overlays start inactive, so only the HUD is live until pause or game over.
        menu.gameoverCanvas.SetActive(false);
        menu.optionsMenu = Make("Options Menu");
        Label("Paused", menu.optionsMenu, "Paused");
        menu.optionsMenu.SetActive(false);
        menu.batterySFX = Clip("Battery SFX", 1);
        menu.coinsSFX = Clip("Coins SFX", 1);
        menu.lowBatterySFX = Clip("Low Battery SFX", 2);

        Make("AdMob").AddComponent<AdMobInterstitial>();
        GameObject music = Make("Music");
        music.AddComponent<AudioSource>().Play();
        music.AddComponent<Soundtracks>();

        // Along the road ahead of the spawn point; the town ends at the dead zone.
        string[] pickups = { "TwentyFiveCoins", "Battery", "FiftyCoins", "HundredCoins", "FiveHundredCoins" };
        // The pickups land at z 60, 160, 260, 360 and 460 (60 + 100 × i).
        for (int i = 0; i < pickups.Length; i++)
            Pickup(pickups[i], 60 + 100 * i);
        // Pickup names the object by its tag, so the name is set to Oil afterwards; the tag stays
        // Untagged.
        Pickup("Untagged", 560).AddComponent<Oil>().name = "Oil";
        Pickup("DeadZone", 3000);

        if (highway)
        {
            RoadPooling roads = Make("Road Pooling").AddComponent<RoadPooling>();
            // Three road pieces are placed at z 0, 108.63 and 217.26.
            roads.road = Enumerable.Range(0, 3).Select(i => Make("Road", null, 0, 108.63f * i).transform).ToArray();
            roads.distance = 120;
            TrafficPooling traffic = Make("Traffic Pooling").AddComponent<TrafficPooling>();
            // Four cars in alternating lanes: x 2.3, -2.3, 2.3, -2.3.
            traffic.trafficCars = Enumerable.Range(0, 4).Select(i => TrafficCar(i % 2 == 0 ? 2.3f : -2.3f)).ToArray();
            CoinsPooling coins = Make("Coins Pooling").AddComponent<CoinsPooling>();
            // Coins sit at z 45, 95, 145 and 195, 50 apart. With CoinsPooling's default length of
            // 200 (4 × 50), a coin that falls more than 10 behind the player jumps 200 ahead, so
            // the spacing holds.
            coins.coins = Enumerable.Range(1, 4).Select(i => Pickup("TwentyFiveCoins", 50 * i - 5)).ToArray();
            HighwayHandler settings = Make("Highway Handler").AddComponent<HighwayHandler>();
            settings.nearMissClips = new[] { Clip("Near Miss", 1) };
            // TrafficCar is layer 9, so the mask is 1 << 9 = 512.
            settings.trafficCarsLayer = 1 << LayerMask.NameToLayer("TrafficCar");
            Make("Near Miss Canvas").AddComponent<CanvasElements>();
        }

        if (arena)
        {
            ArenaHandler handler = Make("Arena Handler").AddComponent<ArenaHandler>();
            handler.aiCar = aiCars;
            // Three spawn points, as many as there are cars in aiCars.
            handler.aiSpawn = new[] { Make("AI Spawn", null, -30, 30), Make("AI Spawn", null, 30, 30), Make("AI Spawn", null, 0, 45) }.Select(s => s.transform).ToArray();
            GameObject board = Make("Board");
            handler.AIBoardLabels = Enumerable.Range(1, 3).Select(i => Label("AI Name " + i, board)).ToArray();
            GameObject intro = Make("Intro Camera", null, 0, -20);
            handler.introCamera = intro.AddComponent<Camera>();
            intro.AddComponent<Animator>().enabled = false;
            handler.controllerHUD = Make("Controller HUD");
            Label("Controls", handler.controllerHUD, "Steer / Gas / Brake");
            // MagicBox sets the Open bool on this object's Animator, so the box needs that
            // Animator.
            GameObject box = Pickup("MagicBox", 40);
            box.AddComponent<Animator>();
            box.AddComponent<MagicBox>().scoreLabel = Label("Box Score", null);
            // This DeadZone sits behind the start at z -80; an AI car that enters a DeadZone
            // reports to ArenaHandler.
            Pickup("DeadZone", -80);
        }
    }

    /// <summary>
    /// Returns the Transform because TrafficPooling holds Transforms.
    /// </summary>
    static Transform TrafficCar(float x)
    {
        GameObject car = Make("Traffic Car", null, x);
        car.layer = LayerMask.NameToLayer("TrafficCar");
        // Each traffic car is given a steady speed of 10 forward.
        car.AddComponent<Rigidbody>().velocity = Vector3.forward * 10;
        Box(car, 2, 5);
        return car.transform;
    }
}
