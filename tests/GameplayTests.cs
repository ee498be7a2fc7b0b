/*
 * Drives the gameplay scene through simulated frames: Host.Level builds a numbered level,
 * optionally after an action that seeds PlayerPrefs, Engine.Step advances game time, and
 * Host.Touch fakes a trigger contact or, given false, its end. Assertions then read the level's
 * objects, the sound manager's child audio sources and the lines that ads, analytics and device
 * calls leave in Engine.log. PlayerPrefs, Engine.log and the static handles
 * Gameplay_Script_Handler.gsh and SoundManager_Script._instance are shared by every step of a
 * test, so a count such as Host.Count covers all that came before it. Delays are checked by
 * stepping to just before and just after the expected moment.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Vehicles.Aeroplane;
using SWS;
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// Children are picked by index: in these tests child 0 plays the music, child 2 short effects
    /// such as Ding and ButtonClick, and child 3 the LevelComplete and LevelFail jingles.
    /// </summary>
    internal static AudioSource Source(int child) => SoundManager_Script._instance.transform.GetChild(child).GetComponent<AudioSource>();
    /// <summary>
    /// The fill amount of this image is the parking meter.
    /// </summary>
    internal static Image Meter(Gameplay_Script_Handler gsh) => gsh.parkingFiller.GetComponent<Image>();

    /// <summary>Parks the current vehicle on a spot of the level until the meter is full.</summary>
    internal static GameObject Park(Gameplay_Script_Handler gsh, string spot)
    {
        // Taken before the touch because parking can hand control to another vehicle and replace
        // currentPlayer, as on levels 9 and 16.
        var vehicle = gsh.currentPlayer;
        Host.Touch(Host.Child(gsh.totalLevels[gsh.selectedLevel_Prefs], spot), Host.Body(vehicle));
        // Leaving_a_parking_spot_keeps_the_meter_fill reads between 0.4 and 0.5 after one second,
        // so 2.3 seconds is enough to fill the meter.
        Engine.Step(2.3f);
        return vehicle;
    }

    [Fact]
    public void each_level_loads_with_its_vehicle_camera_controls_and_objective()
    {
        // Level numbers that spawn a plane, a truck, a stormy sky and a second banner; every other
        // number from 1 to 17 expects the opposite.
        int[] planes = { 4, 6, 8, 9, 12, 14 }, trucks = { 1, 5, 11, 16 }, stormy = { 3, 4, 10, 11, 12, 13, 14, 16 }, banner = { 4, 5, 6, 8, 9, 12, 13, 14 };
        for (int n = 1; n <= 17; n++)
        {
            var gsh = Host.Level(n);
            // Child 0 of each level is where both the vehicle and the camera must start.
            var spawn = gsh.totalLevels[n].transform.GetChild(0);
            bool plane = planes.Contains(n);
            Assert.True(gsh.totalLevels[n].activeSelf);
            Assert.Equal(spawn.position, gsh.currentPlayer.transform.position);
            Assert.Equal(spawn.position, gsh.instantiatedCam.transform.position);
            Assert.Equal(plane, gsh.currentPlayer.GetComponent<AeroplaneController>() != null);
            Assert.Equal(trucks.Contains(n), gsh.currentPlayer.name == "Truck(Clone)");
            Assert.Equal(plane, gsh.instantiatedCam.GetComponent<AutoCam>() != null);
            Assert.Equal(!plane, gsh.landVehicleControls.activeSelf);
            // Without tilt, child 5 of the plane controls is shown; the IsTiltOn case below swaps
            // it for children 3 and 4.
            Assert.Equal(plane, gsh.planeControls.activeSelf && gsh.planeControls.transform.GetChild(5).gameObject.activeSelf);
            Assert.Equal(stormy.Contains(n) ? "StormySky" : "SunnySky", RenderSettings.skybox.name);
            // Listed levels show two banners and the rest one.
            Assert.Equal(banner.Contains(n) ? 2 : 1, Host.Count("Ad shown: banner"));
            Assert.Equal(n == 8, gsh.timeBar.activeSelf);
            Assert.Equal(n == 6, gsh.cargoDropButton.activeSelf);
            Assert.Equal(n == 9, gsh.heatSinkFlaresThrowButton.activeSelf);
            Assert.Equal("GameplayMusic", Source(0).clip.name);
            // The objective dialog opens within two seconds on every level except 5.
            Engine.Step(2f);
            Assert.Equal(n != 5, gsh.objective_dailoug.activeSelf);
            Host.NoException();
        }
        var last = Host.Level(17);
        // Level 17 also sets the directional light to 0.75 and RCC's behaviour to SemiArcade.
        Assert.Equal(0.75f, last.directionalLight.intensity);
        Assert.Equal(RCC_Settings.BehaviorType.SemiArcade, RCC_Settings.instance.behaviorType);
        Engine.Step(2f);
        Assert.Equal("Objective of level 17", last.objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text);
        // Each OK button hides only its own dialog; openSecondaryObjective(1) shows the secondary
        // text for level 17.
        last.Ok_dailoug_pressed();
        Assert.False(last.objective_dailoug.activeSelf);
        last.openSecondaryObjective(1);
        Assert.Equal("Fly to the runway", last.secObjective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text);
        last.Ok_dailoug_pressedSec();
        Assert.False(last.secObjective_dailoug.activeSelf);

        // The action runs while the level is being set up, so the plane controls start in tilt
        // mode.
        var tilt = Host.Level(4, () => PlayerPrefs.SetInt("IsTiltOn", 1)).planeControls.transform;
        Assert.True(tilt.GetChild(3).gameObject.activeSelf && tilt.GetChild(4).gameObject.activeSelf);
        Assert.False(tilt.GetChild(5).gameObject.activeSelf);

        // 18 is past the last level: no vehicle spawns, the loading screen stays up and nothing
        // throws.
        var outOfRange = Host.Level(18);
        Host.NoException();
        Assert.Null(outOfRange.currentPlayer);
        Assert.True(outOfRange.loadingScreenObject.activeSelf);
    }

    [Fact]
    public void pause_freezes_the_game_and_resume_restores_it()
    {
        var gsh = Host.Level(2);
        // Escape opens the pause dialog and stops the music at once, but time keeps running for
        // the first 0.02 seconds; the freeze to a near-zero timeScale and interstitial 3 come
        // within the next 0.5 seconds.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(0.02f);
        Assert.True(gsh.pause_dailoug.activeSelf);
        Assert.False(Source(0).isPlaying);
        Assert.Equal(1f, Time.timeScale);
        Engine.Step(0.5f);
        Assert.True(Time.timeScale < 0.001f);
        Assert.Equal(1, Host.Count("Ad shown: interstitial 3"));
        gsh.resume_game_play();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gsh.pause_dailoug.activeSelf);
        Assert.True(Source(0).isPlaying);
        // Pausing and resuming within 0.2 seconds must cancel the pending freeze: after another
        // 0.5 seconds timeScale is still 1 and the ad count is still 1.
        gsh.pause_game_play();
        Assert.True(gsh.pause_dailoug.activeSelf);
        Engine.Step(0.2f);
        gsh.resume_game_play();
        Engine.Step(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Host.Count("Ad shown: interstitial 3"));
    }

    [Fact]
    public void restart_reloads_the_level_and_home_opens_the_menu()
    {
        var gsh = Host.Level(4);
        var player = gsh.currentPlayer;
        var camera = gsh.instantiatedCam;
        // Restart removes the player, the camera and the static handler at once and logs the
        // dropped Mouse X axis; the new handler appears only after the next step, still on level
        // 4.
        gsh.restart_game_play();
        Assert.True(player == null && camera == null && Gameplay_Script_Handler.gsh == null);
        Assert.Contains("Virtual axis dropped: Mouse X", Engine.log);
        Engine.Step(0.02f);
        Assert.NotEqual(gsh, Gameplay_Script_Handler.gsh);
        Assert.Equal(4, Gameplay_Script_Handler.gsh.selectedLevel_Prefs);
        // Home loads build index 1 with the main menu screen active.
        Gameplay_Script_Handler.gsh.home();
        Engine.Step(0.02f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Menus_Script_Handler.msh.main_menu_screen.activeSelf);
    }

    [Fact]
    public void a_failed_level_shows_the_fail_dialog_once()
    {
        var gsh = Host.Level(3);
        // Setting the flag makes the next frame fail the level: one Fail and no Complete in
        // analytics, the fail jingle, a vibration, and the level and gp_1 hidden.
        gsh.level_fail_test = true;
        Engine.Step(0.02f);
        Assert.True(gsh.level_fail.activeSelf);
        Assert.Equal(1, Host.Count("Analytics: Fail level 3"));
        Assert.Equal(0, Host.Count("Analytics: Complete level 3"));
        Assert.Equal("LevelFail", Source(3).clip.name);
        Assert.Contains("Vibrate", Engine.log);
        Assert.False(gsh.gp_1.activeSelf);
        Assert.False(gsh.totalLevels[3].activeSelf);
        Engine.Step(0.5f);
        Assert.True(Time.timeScale < 0.001f);
        // A second call is ignored, so Fail stays logged once and interstitial 2 is shown once.
        gsh.level_fail_dailoug();
        Engine.Step(1f);
        Assert.Equal(1, Host.Count("Analytics: Fail level 3"));
        Assert.Equal(1, Host.Count("Ad shown: interstitial 2"));

        gsh = Host.Level(2);
        // A car touching water fails at once.
        Host.Touch(gsh.currentPlayer, Scenes.water);
        Assert.True(gsh.level_fail.activeSelf);

        gsh = Host.Level(4);
        // A plane touching water drops the camera target and fails three seconds later: not at 2.9
        // seconds, but at 3.0.
        Host.Touch(gsh.currentPlayer, Scenes.water);
        Assert.Null(gsh.instantiatedCam.GetComponent<AutoCam>().target);
        Engine.Step(2.9f);
        Assert.False(gsh.level_fail.activeSelf);
        Engine.Step(0.1f);
        Assert.True(gsh.level_fail.activeSelf);
    }

    [Fact]
    public void a_completed_level_unlocks_the_next_and_asks_for_a_rating()
    {
        // With unlockLevel at 3, finishing level 3 raises it to 4 and opens the rate dialog next
        // to the complete dialog.
        var gsh = Host.Level(3, () => PlayerPrefs.SetInt("unlockLevel", 3));
        gsh.level_complete_test = true;
        Engine.Step(0.02f);
        Assert.True(gsh.level_complete.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("unlockLevel"));
        Assert.True(gsh.rate_us_dialoug.activeSelf);
        Assert.Equal("LevelComplete", Source(3).clip.name);
        Engine.Step(0.5f);
        Assert.Equal(1, Host.Count("Ad shown: interstitial 2"));
        // Each rate option acts on its own: the rate button opens the store page, Dislike logs a
        // feedback email and not_now_rate closes only the rate dialog.
        gsh.rateUSButton();
        Assert.Contains("Open URL: https://store.example/rate", Engine.log);
        gsh.Dislike();
        Assert.Contains("Feedback email", Engine.log);
        gsh.not_now_rate();
        Assert.False(gsh.rate_us_dialoug.activeSelf);
        Assert.True(gsh.level_complete.activeSelf);
        // A fail after the level is complete is ignored and logs no Fail.
        gsh.level_fail_dailoug();
        Assert.False(gsh.level_fail.activeSelf);
        Assert.Equal(0, Host.Count("Analytics: Fail level 3"));
    }

    [Fact]
    public void next_saves_the_next_level_below_10_reloads_from_10_and_opens_the_menu_past_the_last()
    {
        // From 9 the next level is 10; from 10 the next button loads 10 again, so
        // selectedLevel_Prefs stays at 10.
        Host.Level(9).next_button_pressed();
        Engine.Step(0.02f);
        Assert.Equal(10, Gameplay_Script_Handler.gsh.selectedLevel_Prefs);
        Gameplay_Script_Handler.gsh.next_button_pressed();
        Engine.Step(0.02f);
        Assert.Equal(10, Gameplay_Script_Handler.gsh.selectedLevel_Prefs);

        // From 18, past the last level, next returns to the menu scene with level selection open.
        Host.Level(18).next_button_pressed();
        Engine.Step(0.02f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Menus_Script_Handler.msh.level_selection.activeSelf);
    }

    [Fact]
    public void parking_fills_the_meter_then_completes_or_hands_over()
    {
        var gsh = Host.Level(1);
        // On the final spot the truck's complete camera comes on, the spot's collider and renderer
        // go off and the meter drops back to 0; the complete dialog follows within six more
        // seconds.
        var truck = Park(gsh, "FinalSpot");
        var spot = Host.Child(gsh.totalLevels[1], "FinalSpot");
        Assert.True(truck.transform.Find("CompleteCamera").gameObject.activeSelf);
        Assert.False(spot.GetComponent<BoxCollider>().enabled || spot.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(0f, Meter(gsh).fillAmount);
        Assert.False(gsh.level_complete.activeSelf);
        Engine.Step(6f);
        Assert.True(gsh.level_complete.activeSelf);

        gsh = Host.Level(16);
        var level = gsh.totalLevels[16];
        // Level 16: parking the truck hands control to SecondCar at the level's child 1 and
        // freezes the truck by removing control, making its body kinematic and deleting its
        // Colliders child.
        truck = Park(gsh, "TruckSpot");
        Assert.Equal("SecondCar(Clone)", gsh.currentPlayer.name);
        Assert.Equal(level.transform.GetChild(1).position, gsh.currentPlayer.transform.position);
        Assert.True(Host.Child(level, "NextSpot").activeSelf && Host.Child(level, "ParkingInstruction").activeSelf);
        Assert.False(Host.Child(level, "CarsOnTruck/Cars").activeSelf);
        Assert.False(truck.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.True(truck.GetComponent<Rigidbody>().isKinematic);
        Assert.Null(truck.transform.Find("Colliders"));

        gsh = Host.Level(9);
        level = gsh.totalLevels[9];
        // Level 9: the plane lands on the parked car's x and z, with height not compared, then
        // control moves to a car at child 7 with an RCC camera; parking that car swaps back to the
        // plane at child 3 with fog on.
        var plane = Park(gsh, "PlaneSpot");
        var parked = Host.Child(level, "ParkedCar").transform.position;
        Assert.Equal((plane.transform.position.x, plane.transform.position.z), (parked.x, parked.z));
        Assert.Equal(level.transform.GetChild(7).position, gsh.currentPlayer.transform.position);
        Assert.NotNull(gsh.instantiatedCam.GetComponent<RCC_Camera>());
        var car = Park(gsh, "CarStage/HandOverSpot");
        Assert.False(Host.Child(level, "CarStage").activeSelf);
        Assert.Equal(level.transform.GetChild(3).position, gsh.currentPlayer.transform.position);
        Assert.True(gsh.currentPlayer.GetComponent<AeroplaneController>());
        Assert.True(gsh.instantiatedCam.transform.GetChild(0).GetChild(0).GetComponent<GlobalFog>().enabled);
        Assert.Null(car.transform.Find("Colliders"));
    }

    [Fact]
    public void cargo_drops_use_chances_and_land_in_the_drop_area()
    {
        var gsh = Host.Level(7);
        var level = gsh.totalLevels[7];
        // Level 7 starts without a plane, so the hand-over spot is parked on first to get one.
        Park(gsh, "CarStage/HandOverSpot");
        var plane = gsh.currentPlayer;
        Assert.Equal("North To South", gsh.windDirectionText.text);
        Assert.Equal("1", gsh.chancesToDropCargoText.text);
        Assert.True(Host.Child(level, "CargoDropArea").activeSelf && Host.Child(level, "DropAreaMarker").activeSelf);

        // The drop camera toggles: the first call aims AutoCam at DropCargoCameraTarget, the
        // second back at the plane's child 0.
        gsh.switchCargoDropCamera();
        Assert.Equal(plane.transform.Find("DropCargoCameraTarget"), gsh.instantiatedCam.GetComponent<AutoCam>().target);
        gsh.switchCargoDropCamera();
        Assert.Equal(plane.transform.GetChild(0), gsh.instantiatedCam.GetComponent<AutoCam>().target);

        // Probe goes on the object DropCargo copies, and Probe.last then holds the TankCargo
        // clone.
        gsh.dropingCargoGameObject.AddComponent<Probe>();
        // With one chance, a drop uses it, sets the counter to 0 and hides the button; the cargo
        // reaches the point under CardinalDirection within six seconds.
        gsh.DropCargo();
        var cargo = Probe.last;
        Assert.Equal("TankCargo(Clone)", cargo.name);
        Assert.Equal("0", gsh.chancesToDropCargoText.text);
        Assert.False(gsh.cargoDropButton.activeSelf);
        var point = plane.transform.Find("CardinalDirection").GetChild(0).GetChild(1).position;
        Engine.Step(6f);
        Assert.Equal(point, cargo.transform.position);
        // With no chances left DropCargo spawns nothing, so Probe.last is still the first cargo.
        gsh.DropCargo();
        Assert.Same(cargo, Probe.last);

        // Landing in the drop area shows Bingo, reveals the plane spot and clears the map marker;
        // five seconds later the cargo, the text and the drop area are hidden.
        Host.Touch(Host.Child(level, "CargoDropArea"), cargo);
        Assert.Equal("Bingo!", gsh.centerText.text);
        Assert.True(gsh.centerText.gameObject.activeSelf && gsh.dropSuccess);
        Assert.True(Host.Child(level, "PlaneSpot").activeSelf && Host.Child(level, "PlaneSpotMarker").activeSelf);
        Assert.False(Host.Child(level, "DropAreaMapSprite").GetComponent<MapMarker>().isActive);
        Engine.Step(5f);
        Assert.False(cargo.activeSelf || gsh.centerText.gameObject.activeSelf || Host.Child(level, "CargoDropArea").activeSelf);
    }

    [Fact]
    public void flares_burn_for_ten_seconds_once()
    {
        var gsh = Host.Level(9);
        var flares = gsh.currentPlayer.transform.Find("FlaresFollow").gameObject;
        // A throw shows the flares for ten seconds and hides the button, so it works once: still
        // on at 9.9 seconds, off by 10.1.
        gsh.FlayerThrow();
        Assert.True(flares.activeSelf);
        Assert.False(gsh.heatSinkFlaresThrowButton.activeSelf);
        Engine.Step(9.9f);
        Assert.True(flares.activeSelf);
        Engine.Step(0.2f);
        Assert.False(flares.activeSelf);
    }

    [Fact]
    public void rings_chain_hand_over_to_a_flying_car_and_blow_the_wing()
    {
        var gsh = Host.Level(4);
        var plane = gsh.currentPlayer;
        var rings = Host.Child(gsh.totalLevels[4], "Rings");
        var first = Host.Child(rings, "Ring1");
        // Water does not take the ring; the implicit bool check shows it still exists until the
        // plane's body touches it.
        Host.Touch(first, Scenes.water);
        Assert.True(first);
        Host.Touch(first, Host.Body(plane));
        Assert.False(first);
        Assert.Equal("Ding", Source(2).clip.name);
        // The flying-car ring hands the plane to its AI control and gives the player role and the
        // camera to the new FlyingCar.
        Host.Touch(Host.Child(rings, "FlyingCarRing"), Host.Body(plane));
        Assert.False(plane.GetComponent<AeroplaneUserControl4Axis>().enabled);
        Assert.True(plane.GetComponent<AeroplaneAiControl>().enabled);
        Assert.Equal("FlyingCar(Clone)", gsh.currentPlayer.name);
        Assert.Equal(gsh.currentPlayer.transform, gsh.instantiatedCam.GetComponent<AutoCam>().target);

        // The explosion ring shows the wing blast, removes every propeller animator and drops
        // engine power, aerodynamic effect and lift to 10, 0.015 and 0.009; fire starts after 2
        // seconds and the fail dialog between 7.9 and 8.1 seconds.
        Host.Touch(Host.Child(rings, "ExplosionRing"), Host.Body(plane));
        var controller = plane.GetComponent<AeroplaneController>();
        Assert.True(plane.transform.Find("WingExplosion").gameObject.activeSelf);
        Assert.Empty(plane.GetComponents<AeroplanePropellerAnimator>());
        Assert.Equal((10f, 0.015f, 0.009f), (controller.m_MaxEnginePower, controller.m_AerodynamicEffect, controller.m_Lift));
        Assert.False(plane.transform.Find("Fire").gameObject.activeSelf);
        Engine.Step(2f);
        Assert.True(plane.transform.Find("Fire").gameObject.activeSelf);
        Engine.Step(5.9f);
        Assert.False(gsh.level_fail.activeSelf);
        Engine.Step(0.2f);
        Assert.True(gsh.level_fail.activeSelf);
    }

    [Fact]
    public void checkpoints_show_the_next_and_the_timer_fails_the_level_at_zero()
    {
        var gsh = Host.Level(2);
        var checkpoint = Host.Child(gsh.totalLevels[2], "Checkpoint1");
        // Passing a checkpoint hides it, shows the next one and plays Ding.
        Host.Touch(checkpoint, Host.Body(gsh.currentPlayer));
        Assert.False(checkpoint.activeSelf);
        Assert.True(Host.Child(gsh.totalLevels[2], "Checkpoint2").activeSelf);
        Assert.Equal("Ding", Source(2).clip.name);

        gsh = Host.Level(8);
        var timer = gsh.timeBar.transform.GetChild(0).GetComponent<TimeScript>();
        // One second takes the starting value to 499 on screen.
        Engine.Step(1f);
        Assert.Equal("499", timer.TimerText.text);
        // From 31 the text keeps its colour at 30 and is red, with its animator on, at 29.
        timer.TimerVal = 31;
        Engine.Step(1f);
        Assert.NotEqual(Color.red, timer.TimerText.color);
        Engine.Step(1f);
        Assert.Equal("29", timer.TimerText.text);
        Assert.Equal(Color.red, timer.TimerText.color);
        Assert.True(timer.TimerText.GetComponent<Animator>().enabled);
        // From 2 the level has not failed after 1.5 seconds but has after 2.5, and one more second
        // after the fail must not throw.
        timer.TimerVal = 2;
        Engine.Step(1.5f);
        Assert.False(gsh.level_fail.activeSelf);
        Engine.Step(1f);
        Assert.True(gsh.level_fail.activeSelf);
        Engine.Step(1f);
        Host.NoException();
    }

    [Fact]
    public void traffic_stops_for_vehicles_and_car_details_follow_the_car()
    {
        var gsh = Host.Level(2);
        var traffic = Host.Child(gsh.totalLevels[2], "TrafficCar");
        var trigger = traffic.transform.Find("FrontTrigger").gameObject;
        var wheels = Enumerable.Range(2, 4).Select(i => traffic.transform.GetChild(i)).ToArray();
        // Only a vehicle in the front trigger stops the traffic car: water leaves its speed at 5,
        // the player's body sets it to 0 and stills the wheels, and the trigger's end restores 5
        // for the spline and for every wheel.
        Host.Touch(trigger, Scenes.water);
        Assert.Equal(5f, traffic.GetComponent<splineMove>().speed);
        Host.Touch(trigger, Host.Body(gsh.currentPlayer));
        Assert.Equal(0f, traffic.GetComponent<splineMove>().speed);
        var still = wheels[0].rotation;
        Engine.Step(0.1f);
        Assert.Equal(still, wheels[0].rotation);
        Host.Touch(trigger, Host.Body(gsh.currentPlayer), false);
        Assert.Equal(5f, traffic.GetComponent<splineMove>().speed);
        Assert.All(wheels, w => Assert.Equal(5f, w.GetComponent<Rotate_It>().speed));
        Engine.Step(0.1f);
        Assert.NotEqual(still, wheels[0].rotation);

        var car = gsh.currentPlayer;
        var brake = car.transform.Find("BrakeLights").GetComponent<MeshRenderer>();
        // Brake lights are on at a brake input of 0.5 and off at 0.3.
        car.GetComponent<RCC_CarControllerV3>().brakeInput = 0.5f;
        Engine.Step(0.02f);
        Assert.True(brake.enabled);
        car.GetComponent<RCC_CarControllerV3>().brakeInput = 0.3f;
        Engine.Step(0.02f);
        Assert.False(brake.enabled);

        // A speed of 40 turns the speed particles on; the exact marks are checked in
        // GameplayRuleTests.
        car.GetComponent<Rigidbody>().velocity = new Vector3(40, 0, 0);
        Engine.Step(0.02f);
        Assert.True(car.transform.Find("SpeedParticles").gameObject.activeSelf);

        var map = car.transform.Find("MapCamera");
        var held = map.rotation;
        // The map camera's rotation is put back each step, so a turn made between steps does not
        // last.
        map.Rotate(0, 90, 0);
        Engine.Step(0.02f);
        Assert.Equal(held, map.rotation);
    }

    [Fact]
    public void one_sound_manager_plays_music_and_effects_across_scenes()
    {
        // The menu's sound manager must survive the loads of gameplay and later of scene 0,
        // checked by reference.
        var menu = Host.Menu();
        var sound = SoundManager_Script._instance;
        Assert.Equal("MainMenuMusic", Source(0).clip.name);
        menu.playButton();
        Assert.Equal("ButtonClick", Source(2).clip.name);
        menu.PlayLevel(1);
        Engine.Step(0.02f);
        Assert.Same(sound, SoundManager_Script._instance);
        Assert.Equal(("GameplayMusic", 0.5f), (Source(0).clip.name, Source(0).volume));
        Gameplay_Script_Handler.gsh.pause_game_play();
        Assert.False(Source(0).isPlaying);
        Gameplay_Script_Handler.gsh.resume_game_play();
        Assert.True(Source(0).isPlaying);
        var gsh = Gameplay_Script_Handler.gsh;
        // Completing plays the jingle on child 3 and the next button stops it.
        gsh.level_complete_dailoug();
        Assert.True(Source(3).isPlaying);
        gsh.next_button_pressed();
        Assert.False(Source(3).isPlaying);

        SceneManager.LoadScene(0);
        Engine.Step(0.04f);
        Assert.Same(sound, SoundManager_Script._instance);
    }
}

public class GameplayRuleTests
{
    [Fact]
    public void Fail_and_complete_run_only_once_between_them()
    {
        var gsh = Host.Level(1);
        // The fail comes first, so the later complete is ignored: no dialog, unlockLevel stays at
        // its default 1 and only one interstitial 2 is shown.
        gsh.level_fail_dailoug();
        gsh.level_complete_dailoug();
        Engine.Step(1f);
        Assert.False(gsh.level_complete.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("unlockLevel", 1));
        Assert.Equal(1, Host.Count("Ad shown: interstitial 2"));
    }

    [Fact]
    public void Next_level_unlocks_only_from_the_highest_and_the_rate_dialog_shows_once()
    {
        // Completing level 2 while 3 is already unlocked leaves unlockLevel at 3.
        var gsh = Host.Level(2, () => PlayerPrefs.SetInt("unlockLevel", 3));
        gsh.level_complete_dailoug();
        Assert.Equal(3, PlayerPrefs.GetInt("unlockLevel"));

        // After restarting level 3, a second completion shows the complete dialog without the rate
        // dialog.
        gsh = Host.Level(3);
        gsh.level_complete_dailoug();
        gsh.restart_game_play();
        Engine.Step(0.02f);
        gsh = Gameplay_Script_Handler.gsh;
        gsh.level_complete_dailoug();
        Assert.False(gsh.rate_us_dialoug.activeSelf);
        Assert.True(gsh.level_complete.activeSelf);
    }

    [Fact]
    public void Drop_point_follows_the_wind_and_cardinal_directions()
    {
        // Level 6 drops toward CardinalDirection child 0 and level 10, after its hand-over, toward
        // child 1; the cargo's MoveTowardPointScript target must be that child's child 1.
        foreach (var (level, cardinal) in new[] { (6, 0), (10, 1) })
        {
            var gsh = Host.Level(level);
            if (level == 10)
            {
                GameplayTests.Park(gsh, "CarStage/HandOverSpot");
            }
            gsh.dropingCargoGameObject.AddComponent<Probe>();
            gsh.DropCargo();
            var point = gsh.currentPlayer.transform.Find("CardinalDirection").GetChild(cardinal).GetChild(1);
            Assert.Equal(point.position, Probe.last.GetComponent<MoveTowardPointScript>().target.position);
        }
    }

    [Fact]
    public void Leaving_a_parking_spot_keeps_the_meter_fill()
    {
        var gsh = Host.Level(1);
        var spot = Host.Child(gsh.totalLevels[1], "FinalSpot");
        var truck = Host.Body(gsh.currentPlayer);
        var meter = GameplayTests.Meter(gsh);
        // One second on the spot fills the meter to between 0.4 and 0.5; leaving hides the meter's
        // parent and keeps the fill unchanged for the next second.
        Host.Touch(spot, truck);
        Engine.Step(1f);
        Host.Touch(spot, truck, false);
        float kept = meter.fillAmount;
        Engine.Step(1f);
        Assert.False(gsh.parkingFiller.transform.parent.gameObject.activeSelf);
        Assert.Equal(kept, meter.fillAmount);
        Assert.InRange(kept, 0.4f, 0.5f);
    }

    [Fact]
    public void Timer_shows_minutes_and_seconds_when_set()
    {
        var timer = Host.Level(8).timeBar.transform.GetChild(0).GetComponent<TimeScript>();
        timer.mm_ss = true;
        // 126 drops to 125 after one second, shown as 2 minutes and 5 seconds, 02:05.
        timer.TimerVal = 126;
        Engine.Step(1f);
        Assert.Equal("02:05", timer.TimerText.text);
    }

    [Fact]
    public void Speed_effects_switch_on_above_the_high_mark_and_off_below_the_low_mark()
    {
        var car = Host.Level(2).currentPlayer;
        var particles = car.transform.Find("SpeedParticles").gameObject;
        // The order matters because the switch keeps state: 30 stays off, 32 turns on, 23 stays on
        // and 22 turns off, so the high mark lies between 30 and 32 and the low mark between 22
        // and 23.
        foreach (var (speed, on) in new[] { (30f, false), (32f, true), (23f, true), (22f, false) })
        {
            car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
            Engine.Step(0.02f);
            Assert.Equal(on, particles.activeSelf);
        }
    }
}
