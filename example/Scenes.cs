// The host's part: the three scenes of the build settings, built in code because the scene files
// can't be had. Each builder makes the objects, components, tags and inspector fields that the
// scripts read; art and sounds are blank named placeholders.
using System.Linq;
using GSS.AdsSDK;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Vehicles.Aeroplane;
using SWS;

/// <summary>
/// Each builder runs inside Engine.Load while Awake and OnEnable are held back, so every field set
/// after Add&lt;T&gt; is in place before any Awake. Behaviours made with Off, or placed under such
/// an object, then get no Awake until something activates them.
/// </summary>
public static class Scenes
{
    /// <summary>Objects of the latest build that no script holds in a static field.</summary>
    public static SplashVideo splash;
    /// <summary>
    /// Like splash, this is set on each build of its scene. Once another load destroys the roots,
    /// both fields still point at the dead objects, which then compare equal to null through
    /// Object's ==.
    /// </summary>
    public static GameObject water;

    /// <summary>
    /// Keys are build indexes. Program loads 0 first, and Load throws KeyNotFoundException for an
    /// index that has no builder.
    /// </summary>
    public static void Register()
    {
        Engine.scenes[0] = Splash;
        Engine.scenes[1] = Menu;
        Engine.scenes[2] = Gameplay;
    }

    /// <summary>
    /// The parent is set before the active state, and SetParent keeps world position, so a new
    /// child sits at the world origin unless it is moved. A child made under an inactive parent
    /// stays inactive in the hierarchy even though its own activeSelf is true.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static GameObject Off(string name, GameObject parent = null) => Make(name, parent, false);
    static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();
    /// <summary>
    /// Use this only for assets: a Component type would throw, since Component.name writes through
    /// its gameObject, which is null here.
    /// </summary>
    static T Blank<T>(string name) where T : Object, new() => new T { name = name };
    static Text Label(string name, GameObject parent) => Add<Text>(Make(name, parent));

    static void Splash()
    {
        var sound = Make("SoundManager");
        Add<AudioListener>(sound);
        var manager = Add<SoundManager_Script>(sound);
        foreach (var child in new[] { "Music", "Unused", "Effects", "Result" }) Add<AudioSource>(Make(child, sound));
        manager.mmSound = Blank<AudioClip>("MainMenuMusic");
        manager.gpSound = Blank<AudioClip>("GameplayMusic");
        manager.buttonClick = Blank<AudioClip>("ButtonClick");
        manager.levelFail = Blank<AudioClip>("LevelFail");
        manager.levelComplete = Blank<AudioClip>("LevelComplete");
        manager.dingSound = Blank<AudioClip>("Ding");

        splash = Add<SplashVideo>(Make("SplashVideo"));
        splash.okPanel = Off("OkPanel");
        splash.privacyPanel = Off("PrivacyPanel");
    }

    static void Menu()
    {
        // MainMenu and the buttons under it start active. LoadingScreen, LevelSelection, AboutUs,
        // Settings and ConsoliAds start off, along with everything under them.
        var menu = Add<Menus_Script_Handler>(Make("Menus_Script_Handler"));
        menu.loadingScreenObject = Off("LoadingScreen");
        menu.main_menu_screen = Make("MainMenu");
        menu.level_selection = Off("LevelSelection");
        menu.unlockAllButton = Make("UnlockAll", menu.main_menu_screen);
        menu.RemoveAdsButton = Make("RemoveAds", menu.main_menu_screen);
        menu.rewardedAdsButton = Make("RewardedVideo", menu.level_selection);
        menu.privacyButton = Make("Privacy", menu.main_menu_screen);
        Add<Image>(menu.privacyButton);

        menu.aboutUs_Dialoug = Off("AboutUs");
        menu.aboutUs_text = "A driving and flying game.";
        menu.aboutUs_Text_UI = Label("AboutText", menu.aboutUs_Dialoug);
        menu.aboutUsDialoug_InteractiveButtons = new[] { "Facebook", "YouTube", "Twitter", "GooglePlus" }
            .Select(n => Make(n, menu.aboutUs_Dialoug)).ToArray();

        menu.settings_Dialoug = Off("Settings");
        menu.lowGraphicsButton = Add<Image>(Make("Low", menu.settings_Dialoug));
        menu.mediumGraphicsButton = Add<Image>(Make("Medium", menu.settings_Dialoug));
        menu.highGraphicsButton = Add<Image>(Make("High", menu.settings_Dialoug));
        menu.lowCheckRed = Blank<Sprite>("LowRed");
        menu.mediumCheckRed = Blank<Sprite>("MediumRed");
        menu.highCheckRed = Blank<Sprite>("HighRed");
        menu.lowCheckGreen = Blank<Sprite>("LowGreen");
        menu.mediumCheckGreen = Blank<Sprite>("MediumGreen");
        menu.highCheckGreen = Blank<Sprite>("HighGreen");
        menu.volumeSilder_ref = Add<Slider>(Make("Volume", menu.settings_Dialoug));
        menu.musicSilder_ref = Add<Slider>(Make("MusicVolume", menu.settings_Dialoug));
        menu.fb_Link = "https://facebook.example/game";
        menu.youTube_Link = "https://youtube.example/game";
        menu.gPlus_Link = "https://plus.example/game";
        menu.twitterLink = "https://twitter.example/game";

        // Seventeen buttons, Level1 to Level17, sit at indexes 0 to 16 under LevelSelection. Each
        // has Number at child 0 and Lock at child 1.
        menu.level = Enumerable.Range(1, 17).Select(i =>
        {
            var button = Make("Level" + i, menu.level_selection);
            Make("Number", button);
            Make("Lock", button);
            return button;
        }).ToArray();

        menu.gssStore = true;
        menu.privacyLinks = Enumerable.Range(0, 5).Select(i => "https://privacy.example/store" + i).ToArray();
        menu.privacyImages = Enumerable.Range(0, 5).Select(i => Blank<Sprite>("Privacy" + i)).ToArray();

        menu.consoli = Off("ConsoliAds");
        var ads = Add<ConsoliAds>(menu.consoli);
        ads.rateUsURL = "https://store.example/rate";
        ads.moreFunURL = "https://store.example/more";

        // SKU layout as MyStoreHandler documents it.
        var inApp = Add<GSSInAppPurchases>(Make("GSSInAppPurchases"));
        // Seven SKUs sit at indexes 0 to 6 in this order. The same inApp component is handed to
        // both the menu and the store handler.
        inApp.SKUS = new[] { "remove_ads", "unlock_levels", "coins_1000", "coins_5000", "coins_10000", "unlock_cars", "unlock_everything" }
            .Select(id => new SKU { ID = id }).ToArray();
        menu.gssInApp = inApp;

        var store = Add<MyStoreHandler>(Make("MyStoreHandler"));
        // Entry k is 100 × (k + 1), one per level: index 0 holds 100 and index 16 holds 1700.
        store.totalRewardsPerLevel = Enumerable.Range(1, 17).Select(i => 100 * i).ToArray();
        store.costOfProduct = new[] { 0, 1000, 2500, 5000, 10000 };
        store.videoReward = 250;
        // The three pack sizes equal the coin amounts named in SKUs 2 to 4, but nothing here links
        // them except the numbers.
        store.firstPack = 1000;
        store.secondPack = 5000;
        store.thirdPack = 10000;
        // The store handler gets the same two button objects as the menu, so a change either
        // script makes to them shows for both.
        store.RemoveAdsButton = menu.RemoveAdsButton;
        store.unlockAllButton = menu.unlockAllButton;
        store.inAppSheet = Make("InAppSheet");
        store.gssInApp = inApp;
    }

    /// <summary>
    /// Gameplay_Script_Handler and SpawnVehicle_TypeHandler share the GameplayManager object. Every
    /// dialog, control panel and level starts off, and the vehicle templates sit under an inactive
    /// Prefabs root.
    /// </summary>
    static void Gameplay()
    {
        var manager = Make("GameplayManager");
        var gsh = Add<Gameplay_Script_Handler>(manager);
        var spawner = Add<SpawnVehicle_TypeHandler>(manager);

        gsh.objective_dailoug = Dialog("Objective");
        gsh.secObjective_dailoug = Dialog("SecondaryObjective");
        // Seventeen entries, where entry k reads Objective of level k+1. totalLevels, by contrast,
        // is used from index 1 to 17.
        gsh.objectiveText = Enumerable.Range(1, 17).Select(i => "Objective of level " + i).ToArray();
        gsh.secObjective = new[] { "Park the car beside the plane", "Fly to the runway" };
        gsh.gp_1 = Make("PauseButton");
        gsh.gp_2 = Make("CameraButton");
        gsh.gp_3 = Make("MapButton");
        gsh.landVehicleControls = Off("LandControls");
        gsh.planeControls = Off("PlaneControls");
        // Throttle, Brake and Camera are active children 0 to 2 of planeControls. TiltUp, TiltDown
        // and Joystick sit at 3 to 5 and start off.
        foreach (var child in new[] { "Throttle", "Brake", "Camera" }) Make(child, gsh.planeControls);
        foreach (var child in new[] { "TiltUp", "TiltDown", "Joystick" }) Off(child, gsh.planeControls);
        gsh.morePlaneControl = Off("MorePlaneControls");
        gsh.loadingScreenObject = Off("LoadingScreen");
        gsh.pause_dailoug = Off("Pause");
        gsh.level_fail = Off("LevelFail");
        gsh.level_complete = Off("LevelComplete");
        gsh.rate_us_dialoug = Off("RateUs");
        // parkingFiller is the Fill object, not the ParkingMeter root above it. Activating
        // parkingFiller alone therefore leaves it inactive in the hierarchy while ParkingMeter
        // stays off.
        var fill = Add<Image>(Make("Fill", Off("ParkingMeter")));
        fill.fillAmount = 0;
        gsh.parkingFiller = fill.gameObject;
        gsh.directionalLight = Add<Light>(Make("DirectionalLight"));
        gsh.sunny = Blank<Material>("SunnySky");
        gsh.stormy = Blank<Material>("StormySky");
        gsh.parkingMap = Blank<Sprite>("ParkingMap");
        gsh.planeMiniMap = Off("PlaneMiniMap");
        Add<MapCanvasController>(gsh.planeMiniMap);
        gsh.chancesToDropCargoGameObject = Off("DropCount");
        gsh.chancesToDropCargoText = Label("Text", gsh.chancesToDropCargoGameObject);
        gsh.windDirectionGameObject = Off("Wind");
        gsh.windDirectionText = Label("Text", gsh.windDirectionGameObject);
        gsh.cargoDropButton = Off("DropCargoButton");
        gsh.cargoDropCameraButton = Off("DropCameraButton");
        gsh.heatSinkFlaresThrowButton = Off("FlaresButton");
        gsh.centerText = Add<Text>(Off("CenterText"));
        gsh.timeBar = Off("TimeBar");
        // The timer's own object is active, but it sits under the inactive TimeBar, so TimeScript
        // gets no Awake until timeBar is activated.
        var timer = Add<TimeScript>(Make("Timer", gsh.timeBar));
        timer.TimerText = Label("Text", timer.gameObject);
        Add<Animator>(timer.TimerText.gameObject).enabled = false;

        // These are templates for Instantiate. The Prefabs root is off, so behaviours on the
        // templates never wake. Engine.Instantiate copies a template with no parent, so the copy
        // of an active template is active at once.
        var prefabs = Off("Prefabs");
        gsh.rccMainCamera = CameraRig<RCC_Camera>("RCCCamera", prefabs);
        gsh.planeMainCamera = CameraRig<AutoCam>("PlaneCamera", prefabs);
        spawner.cars = new[] { Car("Car", prefabs, true), Car("SecondCar", prefabs, false) };
        spawner.trucks = new[] { Car("Truck", prefabs, false) };
        spawner.airplane = Plane(prefabs);
        gsh.dropingCargoGameObject = Cargo("Cargo", prefabs);
        gsh.dropingTankCargoGameObject = Cargo("TankCargo", prefabs);
        gsh.testingCube = Make("DropMarker", prefabs);
        gsh.flyingCar = Make("FlyingCar", prefabs);

        water = Make("Water");
        water.tag = "Water";
        Add<BoxCollider>(water);

        // Eighteen slots with index 0 left null, so level n is at totalLevels[n] for n from 1 to
        // 17.
        gsh.totalLevels = new GameObject[18];
        for (int i = 1; i <= 17; i++) gsh.totalLevels[i] = Level(i);
    }

    /// <summary>
    /// Title is child 0 and Body is child 1, whose child 0 is the Text label. The dialog itself
    /// starts off.
    /// </summary>
    static GameObject Dialog(string name)
    {
        var dialog = Off(name);
        Make("Title", dialog);
        Label("Text", Make("Body", dialog));
        return dialog;
    }

    /// <summary>Child path 0/0 holds the fog, 0/0/0 and 0/0/1 the effects levels switch on.</summary>
    static GameObject CameraRig<T>(string name, GameObject parent) where T : Component, new()
    {
        var rig = Make(name, parent);
        Add<T>(rig);
        var camera = Make("Camera", Make("Pivot", rig));
        // GlobalFog starts disabled, and Rain and Lightning start off, so a rig shows none of them
        // until they are turned on.
        Add<GlobalFog>(camera).enabled = false;
        Off("Rain", camera);
        Off("Lightning", camera);
        return rig;
    }

    /// <summary>A car or truck; the first car also carries brake lights, speed effects and a map
    /// camera that holds its rotation.</summary>
    static GameObject Car(string name, GameObject parent, bool details)
    {
        var car = Make(name, parent);
        var controller = Add<RCC_CarControllerV3>(car);
        Add<Rigidbody>(car);
        Add<LevelFail_WaterCollisionHandler>(car);
        // Colliders is the car's first child, with Body as its child 0, which is the path Program
        // reads. Body carries the colPlayer tag and the BoxCollider.
        var body = Make("Body", Make("Colliders", car));
        body.tag = "colPlayer";
        Add<BoxCollider>(body);
        controller.mapCamera = Make("MapCamera", car);
        controller.mapSprite = Make("MapSprite", car);
        controller.levelCompleteCamera = Off("CompleteCamera", car);
        if (details)
        {
            Add<StopRotationGameObject>(controller.mapCamera);
            Add<MeshRenderer>(Make("BrakeLights", car)).gameObject.AddComponent<breakLights_Custom>();
            Add<SpeedParticlesEnabler>(car).speedParticles = Off("SpeedParticles", car);
        }
        return car;
    }

    static GameObject Plane(GameObject parent)
    {
        var plane = Make("Plane", parent);
        plane.tag = "Player";
        Add<BoxCollider>(plane);
        Add<AeroplaneController>(plane);
        Add<AeroplaneUserControl4Axis>(plane);
        Add<AeroplaneAiControl>(plane).enabled = false;
        Add<AeroplanePropellerAnimator>(plane);
        Add<AeroplanePropellerAnimator>(plane);
        Add<LevelFail_WaterCollisionHandler>(plane);
        Make("CameraTarget", plane);
        var directions = Make("CardinalDirection", plane);
        // Six markers are placed at world positions, since the plane and its parents sit at the
        // origin. x is 0 for NorthToSouth and 50 for EastToWest, y is -100, and z is -50, 0 or 50
        // for BackToFront, FrontToBack and NoAir. So EastToWest/NoAir lands at (50, -100, 50).
        foreach (var (cardinal, c) in new[] { ("NorthToSouth", 0), ("EastToWest", 1) })
        {
            var group = Make(cardinal, directions);
            foreach (var (air, a) in new[] { ("BackToFront", 0), ("FrontToBack", 1), ("NoAir", 2) })
                Make(air, group).transform.position = new Vector3(c * 50, -100, (a - 1) * 50);
        }
        Make("DropCargoCameraTarget", plane);
        Off("FlaresFollow", plane);
        // PlaneWingExplosion starts disabled, with its explosion and fire objects off.
        // OnDamagedPlaneEnabled sits on the fire object and is inactive along with it.
        var explosion = Add<PlaneWingExplosion>(plane);
        explosion.enabled = false;
        explosion.explosion = Off("WingExplosion", plane);
        explosion.fire = Off("Fire", plane);
        Add<OnDamagedPlaneEnabled>(explosion.fire);
        Off("CompleteCamera", plane);
        return plane;
    }

    static GameObject Cargo(string name, GameObject parent)
    {
        var cargo = Make(name, parent);
        cargo.tag = "Cargo";
        Add<MoveTowardPointScript>(cargo);
        Add<BoxCollider>(cargo);
        return cargo;
    }

    static VehicleParking_Handler Spot(string name, GameObject parent, bool isFinal, bool active = true)
    {
        var spot = Add<VehicleParking_Handler>(Make(name, parent, active));
        spot.isFinal = isFinal;
        Add<BoxCollider>(spot.gameObject);
        Add<MeshRenderer>(spot.gameObject);
        Add<SpriteRenderer>(Make("Marker", spot.gameObject));
        return spot;
    }

    /// <summary>Spawn points are children 0-7, then the final parking spot; levels 2, 4, 7, 9, 10
    /// and 16 add the pieces their jobs use.</summary>
    static GameObject Level(int number)
    {
        // The level root starts off, so none of its behaviours get Awake or OnEnable until the
        // level is activated.
        var level = Off("Level" + number);
        // Each level sits 1000 units further along x. For example, level 3's root is at (3000, 0,
        // 0) and its Spawn5 at (3050, 0, 5).
        level.transform.position = new Vector3(number * 1000, 0, 0);
        for (int k = 0; k < 8; k++) Make("Spawn" + k, level).transform.position = new Vector3(number * 1000 + k * 10, 0, 5);
        // FinalSpot is child 8, after the spawn points. Like every other piece made below, it
        // keeps the world origin, because SetParent holds world position and only the spawn points
        // are placed.
        Spot("FinalSpot", level, true);

        if (number == 2)
        {
            var checkpoint = Add<ObjectiveNotifier_Handler>(Make("Checkpoint1", level));
            Add<BoxCollider>(checkpoint.gameObject);
            checkpoint.nextObjective = Off("Checkpoint2", level);

            // In level 2's traffic car, Body is tagged Vehicle and FrontTrigger carries
            // stopCarsBEforeCollission. The four wheels carry Rotate_It with speed 5, the same
            // value as the splineMove speed.
            var traffic = Make("TrafficCar", level);
            Add<splineMove>(traffic).speed = 5;
            Add<BoxCollider>(Make("Body", traffic)).gameObject.tag = "Vehicle";
            Add<stopCarsBEforeCollission>(Make("FrontTrigger", traffic));
            for (int w = 0; w < 4; w++) Add<Rotate_It>(Make("Wheel" + w, traffic)).speed = 5;
        }
        else if (number == 4)
        {
            // Level 4 chains three rings: Ring1 starts active and points at FlyingCarRing, which
            // points at ExplosionRing. Both later rings start off, flagged to spawn the flying car
            // at FlyingCarSpawn and the explosion respectively.
            var rings = Make("Rings", level);
            var first = Ring("Ring1", rings, true);
            var flyingCar = Ring("FlyingCarRing", rings, false);
            var explosion = Ring("ExplosionRing", rings, false);
            first.nextRing = flyingCar.gameObject;
            flyingCar.nextRing = explosion.gameObject;
            flyingCar.spawnFlyingCarHere = true;
            flyingCar.spawnPoint = Make("FlyingCarSpawn", rings).transform;
            explosion.spawnExplosionHere = true;
        }
        else if (number == 7 || number == 10)
        {
            // Levels 7 and 10 share this layout. It has an active, non-final HandOverSpot flagged
            // nextSpawnPlane, an inactive cargo drop area, and an inactive final PlaneSpot that
            // the drop area holds.
            Spot("HandOverSpot", Make("CarStage", level), false).nextSpawnPlane = true;
            var drop = Add<CargoDropTriggerScript>(Off("CargoDropArea", level));
            Add<BoxCollider>(drop.gameObject);
            drop.planeParkingTrigger = Spot("PlaneSpot", level, true, false).gameObject;
            drop.planeParkingMapMarker = Off("PlaneSpotMarker", level);
            drop.dropAreaMapSprite = Make("DropAreaMapSprite", level);
            Add<MapMarker>(drop.dropAreaMapSprite);
            var marker = Off("DropAreaMarker", level);
            // Only the script type differs: level 7 gets Level7Script and level 10 gets
            // Level8Script. Both receive the drop area and the DropAreaMarker.
            if (number == 7)
            {
                var script = Add<Level7Script>(level);
                script.cargoDropAreaCollider = drop.gameObject;
                script.mapMarkercargoDropArea = marker;
            }
            else
            {
                var script = Add<Level8Script>(level);
                script.cargoDropAreaCollider = drop.gameObject;
                script.mapMarkercargoDropArea = marker;
            }
        }
        else if (number == 9)
        {
            // In level 9 the PlaneSpot starts active and holds the inactive CarStage as its next
            // parking collider. The HandOverSpot sits inside CarStage, and ParkedCar starts off.
            var carStage = Off("CarStage", level);
            Spot("HandOverSpot", carStage, false).nextSpawnPlane = true;
            var planeSpot = Spot("PlaneSpot", level, false);
            planeSpot.nextParkingCollider = carStage;
            planeSpot.spawnCarParkedPlane = Off("ParkedCar", level);
        }
        else if (number == 16)
        {
            // In level 16, TruckSpot is active and not final. It holds the inactive, final
            // NextSpot, the hidden ParkingInstruction and the CarsOnTruck holder, whose Cars child
            // is what RemoveCars_ParkedInTruck keeps in carsToRemove.
            var truckSpot = Spot("TruckSpot", level, false);
            truckSpot.nextParkingCollider = Spot("NextSpot", level, true, false).gameObject;
            truckSpot.parkingInstruction = Off("ParkingInstruction", level);
            var carsOnTruck = Add<RemoveCars_ParkedInTruck>(Make("CarsOnTruck", level));
            carsOnTruck.carsToRemove = Make("Cars", carsOnTruck.gameObject);
            truckSpot.carsParkedInTruck = carsOnTruck.gameObject;
        }
        return level;
    }

    static RingCollisionEnabler Ring(string name, GameObject parent, bool active)
    {
        var ring = Add<RingCollisionEnabler>(Make(name, parent, active));
        Add<BoxCollider>(ring.gameObject);
        return ring;
    }
}
