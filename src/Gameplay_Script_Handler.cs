/*
 * Runs one gameplay scene. Awake picks a level number, from PlayerPrefs or from customLevelNo in
 * developer mode, and turns on that level's object in totalLevels. loadNextLevel then spawns the
 * camera, controls and vehicle, sets sky and light and the RCC driving mode, and loadScreenDisplay
 * shows the objective once a 2 second loading screen has passed. UI buttons call the pause,
 * resume, restart, home and next methods, and a level ends through level_fail_dailoug or
 * level_complete_dailoug. Both check level_complete_or_fail_event, so only the first result
 * counts; each hides the controls and the level, then after 0.5 s nearly stops time and requests
 * an ad at most once. The static gsh points other scripts to this instance and is set to null when
 * the level ends or the scene is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Cameras;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using GameAnalyticsSDK;

public class Gameplay_Script_Handler : MonoBehaviour
{
    /// <summary>
    /// When true, Awake loads customLevelNo in place of the saved "Selected_level".
    /// </summary>
    public bool isDeveloperMode;

    /// <summary>
    /// Each dialog's text is written to the Text on child 1 of child 0's parent path, that is
    /// transform.GetChild(1).GetChild(0).
    /// </summary>
    public GameObject objective_dailoug, secObjective_dailoug;
    /// <summary>
    /// objectiveText is read at index level minus one; secObjective is read at the index passed to
    /// openSecondaryObjective.
    /// </summary>
    public string[] objectiveText, secObjective;
    /// <summary>
    /// Gameplay button groups; hide_all_game_play_buttons and show_all_game_play_buttons turn these
    /// three on and off together.
    /// </summary>
    public GameObject gp_1, gp_2, gp_3;

    /// <summary>
    /// Control sets chosen by checkType_VehicleForCamera: land controls for cars and trucks, the
    /// other two for planes.
    /// </summary>
    public GameObject landVehicleControls;
    public GameObject planeControls;
    public GameObject morePlaneControl;

    public GameObject loadingScreenObject;

    public GameObject pause_dailoug;
    public GameObject level_fail;
    public GameObject level_complete;

    /// <summary>
    /// Holds one object per level number, so element n is level n.
    /// </summary>
    public GameObject[] totalLevels;
    /// <summary>
    /// Set by the first fail or complete call; later calls to either method return at once.
    /// </summary>
    public bool level_complete_or_fail_event;
    /// <summary>
    /// Guards showAds so one scene instance requests the end-of-level ad once.
    /// </summary>
    public bool displayAdsOnce;

    /// <summary>
    /// Inspector switches: Update clears each one and runs the matching end-of-level method.
    /// </summary>
    public bool level_complete_test;
    public bool level_fail_test;
    public bool comingBack;

    public GameObject rate_us_dialoug;
    /// <summary>
    /// selectedLevel_Prefs is the level this scene plays; unlockedLevel_Prefs mirrors the
    /// "unlockLevel" key.
    /// </summary>
    public int selectedLevel_Prefs, unlockedLevel_Prefs;

    public GameObject explosionParticles;
    public GameObject throttleBar;
    public GameObject planePlayer;
    /// <summary>
    /// Camera prefabs; the one chosen is cloned into instantiatedCam.
    /// </summary>
    public GameObject rccMainCamera, planeMainCamera;
    public GameObject instantiatedCam;
    public GameObject parkingFiller;
    /// <summary>
    /// Holds the player vehicle; spawnFlyingCar sets it, and the cargo, flare and camera-switch
    /// methods find named and indexed children under it.
    /// </summary>
    public GameObject currentPlayer;

    public bl_MiniMap miniMap;
    public GameObject city1;
    public GameObject city2;
    public GameObject midAirport;
    public GameObject water;
    public GameObject timeBar;
    public GameObject environmentCopy, flyingCar;
    public Light directionalLight;

    /// <summary>
    /// Skyboxes assigned per level in loadNextLevel.
    /// </summary>
    public Material sunny,stormy ;
    public Sprite parkingMap;

    public GameObject planeMiniMap;
    /// <summary>
    /// Prefab that DropCargo clones; the level 7 and level 10 setup branches replace it with
    /// dropingTankCargoGameObject.
    /// </summary>
    public GameObject dropingCargoGameObject;
    public GameObject dropingTankCargoGameObject;
    /// <summary>
    /// Cloned by DropCargo as the marker the cargo is sent toward.
    /// </summary>
    public GameObject testingCube;
    /// <summary>
    /// DropCargo compares these strings to choose child indices; the setup branches set them.
    /// </summary>
    public string airDirection;
    public string cardinalDirection;
    /// <summary>
    /// Drops left; DropCargo returns at zero and hides its button when the count reaches zero.
    /// </summary>
    public int chancesToDropCargo;
    public GameObject chancesToDropCargoGameObject;
    public Text chancesToDropCargoText;

    public bool dropSuccess;

    public GameObject windDirectionGameObject;
    public Text windDirectionText;

    /// <summary>
    /// Set in Awake and reset to null by restart, home and both end-of-level methods, so readers
    /// must check it for null.
    /// </summary>
    public static Gameplay_Script_Handler gsh;
    public GameObject cargoDropButton;
    public GameObject cargoDropCameraButton;
    public GameObject heatSinkFlaresThrowButton;
    public Text centerText;
    /// <summary>
    /// Tracks which target switchCargoDropCamera gave the camera last.
    /// </summary>
    bool isCargoDropCameraOn;
    public bool isFlaresThrow;
    /// <summary>
    /// Level loaded when isDeveloperMode is on.
    /// </summary>
    public int customLevelNo = 1;


    void Awake()
    {
        // Other scripts, such as the water fail handler, reach this instance through gsh.
        gsh = this;
        Resources.UnloadUnusedAssets();
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.gpSound, 0.5f);
            // The end-of-level methods turn this listener off, so it is turned back on for each
            // new scene.
            SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = true;
        }

        // This first read gives the saved level to the analytics start event and the log line
        // below it.
        selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
        Debug.Log("Hide Banner and Log Screen Event Call Sent");
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "level", "" + selectedLevel_Prefs, 1);
        ConsoliGSSUtills.logScreen("User started playing : " + selectedLevel_Prefs);
        if (isDeveloperMode)
        {
            selectedLevel_Prefs = customLevelNo;
        }
        else
        {
            selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
        }
        unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
        Debug.Log(unlockedLevel_Prefs);
        // next_button_pressed reloads the scene without resetting time, and the end-of-level
        // coroutine has left it near zero, so normal speed is restored here.
        Time.timeScale = 1;
        // next_button_pressed sets this key to 0 when it leaves for the menu scene.
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        // totalLevels is indexed from 1, so slot 0 goes unused and only levels below Length load.
        if (selectedLevel_Prefs < totalLevels.Length)
        {
            loadNextLevel(selectedLevel_Prefs);
        }
        // The loading screen and objective run even when no level was loaded.
        StartCoroutine(loadScreenDisplay());
    }

    /// <summary>
    /// Clones the chosen camera at child 0 of the current level object, so every level object needs
    /// its spawn point as its first child. For planes, "IsTiltOn" equal to 1 turns on children 3
    /// and 4 of planeControls; any other value turns on child 5. These children are only turned on
    /// here, never off.
    /// </summary>
    public void checkType_VehicleForCamera(bool isLandVehicle)
    {
        if (isLandVehicle)
        {
            instantiatedCam = Instantiate(rccMainCamera, totalLevels[selectedLevel_Prefs].transform.GetChild(0).position, totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation);
            landVehicleControls.SetActive(true);
            planeControls.SetActive(false);
            morePlaneControl.SetActive(false);
        }
        else
        {
            instantiatedCam = Instantiate(planeMainCamera, totalLevels[selectedLevel_Prefs].transform.GetChild(0).position, totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation);
            landVehicleControls.SetActive(false);
            if (PlayerPrefs.GetInt("IsTiltOn", 0) == 1)
            {
                Debug.Log("1");
                planeControls.SetActive(true);
                planeControls.transform.GetChild(3).gameObject.SetActive(true);
                planeControls.transform.GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                Debug.Log("2");
                planeControls.SetActive(true);
                planeControls.transform.GetChild(5).gameObject.SetActive(true);
            }
            morePlaneControl.SetActive(true);
        }
    }

    /// <summary>
    /// Activates the level object, then runs the setup for its number; a number with no case, such
    /// as 0 or 18, is activated with no vehicle or camera. checkType_VehicleForCamera must run
    /// first in each case because later lines in that case change children of instantiatedCam.
    /// Planes are used in levels 4, 6, 8, 9, 12 and 14, and RCC behavior is set only in the land
    /// levels.
    /// </summary>
    void loadNextLevel(int levelNumber)
    {
        Debug.Log("Level no :" + levelNumber);
        totalLevels[levelNumber].SetActive(true);
        switch (levelNumber)
        {
            case 1:
                checkType_VehicleForCamera(true);
                GetComponent<SpawnVehicle_TypeHandler>().spawnTruckType(0, 0);
                RenderSettings.skybox = sunny;
                RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
                break;
            case 2:
                checkType_VehicleForCamera(true);
                GetComponent<SpawnVehicle_TypeHandler>().spawnCarType(0, 0);
                RenderSettings.skybox = sunny;
                RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.SemiArcade;
                break;
            case 3:
                checkType_VehicleForCamera(true);
                GetComponent<SpawnVehicle_TypeHandler>().spawnCarType(1, 0);
                RenderSettings.skybox = stormy;
                // Turns on camera child path 0/0/0; levels 3, 10 and 12 do the same.
                instantiatedCam.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
                break;
            case 4:
                ConsoliGSSUtills.showBanner();
                checkType_VehicleForCamera(false);
                GetComponent<SpawnVehicle_TypeHandler>().spawnPlane(0);
                // Turns on camera child path 0/0/1, as levels 12 and 14 also do.
                instantiatedCam.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                RenderSettings.skybox = stormy;
                break;
            case 5:
                ConsoliGSSUtills.showBanner();
                checkType_VehicleForCamera(true);
                GetComponent<SpawnVehicle_TypeHandler>().spawnTruckType(0, 0);
                RenderSettings.skybox = sunny;
                RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
                break;
            case 6:
                ConsoliGSSUtills.showBanner();
                checkType_VehicleForCamera(false);
                GetComponent<SpawnVehicle_TypeHandler>().spawnPlane(0);
                // Levels 6 and 9 are the only cases in this switch that call the cargo setup.
                initializeCargoCanvarAndUpdatePrefab(levelNumber);
                RenderSettings.skybox = sunny;
                break;
            case 7:
                checkType_VehicleForCamera(true);
                GetComponent<SpawnVehicle_TypeHandler>().spawnCarType(0, 0);
                // Sets absolute values for intensity and ambient color, while levels 11, 13 and 16
                // subtract 0.5 from whatever intensity the scene gives the light.
                directionalLight.intensity = 0.75f;
                RenderSettings.ambientLight = new Vector4(1, 0.6752812f, 0.4338235f, 1);
                RenderSettings.skybox = sunny;
                RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.SemiArcade;
                break;
            case 8:
                ConsoliGSSUtills.showBanner();
                checkType_VehicleForCamera(false);
                GetComponent<SpawnVehicle_TypeHandler>().spawnPlane(0);
                timeBar.SetActive(true);
                // Starts level 8's timer at 500.
                timeBar.transform.GetChild(0).GetComponent<TimeScript>().TimerVal = 500f;
                RenderSettings.skybox = sunny;
                break;
            case 9:
                ConsoliGSSUtills.showBanner();
                checkType_VehicleForCamera(false);
                GetComponent<SpawnVehicle_TypeHandler>().spawnPlane(0);
                initializeCargoCanvarAndUpdatePrefab(levelNumber);
                RenderSettings.skybox = sunny;
                break;
            case 10:
                checkType_VehicleForCamera(true);
                GetComponent<SpawnVehicle_TypeHandler>().spawnCarType(1, 0);
                RenderSettings.skybox = stormy;
                instantiatedCam.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
                break;
            case 11:
                checkType_VehicleForCamera(true);
                GetComponent<SpawnVehicle_TypeHandler>().spawnTruckType(0, 0);
                directionalLight.intensity -= 0.5f;
                RenderSettings.skybox = stormy;
                RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
                break;
            case 12:
                ConsoliGSSUtills.showBanner();
                checkType_VehicleForCamera(false);
                GetComponent<SpawnVehicle_TypeHandler>().spawnPlane(0);
                instantiatedCam.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                instantiatedCam.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                RenderSettings.skybox = stormy;
                break;
            case 13:
                ConsoliGSSUtills.showBanner();
                checkType_VehicleForCamera(true);
                GetComponent<SpawnVehicle_TypeHandler>().spawnCarType(1, 0);
                directionalLight.intensity -= 0.5f;
                RenderSettings.skybox = stormy;
                RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
                break;
            case 14:
                ConsoliGSSUtills.showBanner();
                checkType_VehicleForCamera(false);
                GetComponent<SpawnVehicle_TypeHandler>().spawnPlane(0);
                instantiatedCam.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                RenderSettings.skybox = stormy;
                break;
            case 15:
                checkType_VehicleForCamera(true);
                GetComponent<SpawnVehicle_TypeHandler>().spawnCarType(0, 0);
                RenderSettings.skybox = sunny;
                RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.SemiArcade;
                break;
            case 16:
                checkType_VehicleForCamera(true);
                GetComponent<SpawnVehicle_TypeHandler>().spawnTruckType(0, 0);
                directionalLight.intensity -= 0.5f;
                RenderSettings.skybox = stormy;
                RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
                break;
            case 17:
                checkType_VehicleForCamera(true);
                GetComponent<SpawnVehicle_TypeHandler>().spawnCarType(0, 0);
                directionalLight.intensity = 0.75f;
                RenderSettings.ambientLight = new Vector4(1, 0.6752812f, 0.4338235f, 1);
                RenderSettings.skybox = sunny;
                RCC_Settings.instance.behaviorType = RCC_Settings.BehaviorType.SemiArcade;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waits 2 seconds of scaled time; Awake has set the time scale to 1, so this runs in real
    /// seconds. Level 5 skips the objective dialog.
    /// </summary>
    IEnumerator loadScreenDisplay()
    {
        loadingScreenObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        loadingScreenObject.SetActive(false);
        if (selectedLevel_Prefs!=5)
        {
            initializeObjective_Text();
        }
    }

    /// <summary>
    /// Prepares the wind label, the direction strings and the drop count that DropCargo reads, and
    /// shows the drop and camera buttons. Levels 7 and 10 also turn on a drop-area collider and map
    /// marker, through a Level7Script or Level8Script that must be on that level object. Level 9
    /// only gets the flare button, and any other number changes nothing.
    /// </summary>
    public void initializeCargoCanvarAndUpdatePrefab(int levelNo) {
        if (levelNo == 6)
        {
            windDirectionGameObject.SetActive(true);
            windDirectionText.text = "No Air";
            airDirection = "frontToBack";
            cardinalDirection = "noAir";
            // Level 6 allows three drops, level 7 one and level 10 two.
            chancesToDropCargo = 3;
            chancesToDropCargoText.text = chancesToDropCargo + "";
            chancesToDropCargoGameObject.SetActive(true);
            cargoDropButton.SetActive(true);
            cargoDropCameraButton.SetActive(true);
        }
        else if (levelNo == 7)
        {
            windDirectionGameObject.SetActive(true);
            windDirectionText.text = "North To South";
            airDirection = "frontToBack";
            cardinalDirection = "northToSouth";
            chancesToDropCargo = 1;
            chancesToDropCargoText.text = chancesToDropCargo + "";
            chancesToDropCargoGameObject.SetActive(true);
            cargoDropButton.SetActive(true);
            cargoDropCameraButton.SetActive(true);
            dropingCargoGameObject = dropingTankCargoGameObject;
            totalLevels[levelNo].GetComponent<Level7Script>().cargoDropAreaCollider.SetActive(true);
            totalLevels[levelNo].GetComponent<Level7Script>().mapMarkercargoDropArea.SetActive(true);
        }
        else if (levelNo == 9)
        {
            heatSinkFlaresThrowButton.SetActive(true);
        }
        else if (levelNo == 10)
        {
            windDirectionGameObject.SetActive(true);
            windDirectionText.text = "East To West";
            airDirection = "frontToBack";
            cardinalDirection = "eastToWest";
            chancesToDropCargo = 2;
            chancesToDropCargoText.text = chancesToDropCargo + "";
            chancesToDropCargoGameObject.SetActive(true);
            cargoDropButton.SetActive(true);
            cargoDropCameraButton.SetActive(true);
            dropingCargoGameObject = dropingTankCargoGameObject;
            totalLevels[levelNo].GetComponent<Level8Script>().cargoDropAreaCollider.SetActive(true);
            totalLevels[levelNo].GetComponent<Level8Script>().mapMarkercargoDropArea.SetActive(true);
        }
    }

    public void initializeObjective_Text()
    {
        // Level 1 shows element 0, so objectiveText needs at least selectedLevel_Prefs entries.
        objective_text(objectiveText[selectedLevel_Prefs-1]);
        objective_dailoug.SetActive(true);
    }

    void Update()
    {
        // Escape is also raised by the Android back key, so that key pauses too.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            pause_game_play();
        }

        if (level_complete_test)
        {
            // Each flag is cleared before the call, so one switch in the inspector ends the level
            // once.
            level_complete_test = false;
            level_complete_dailoug();
        }

        if (level_fail_test)
        {
            level_fail_test = false;
            level_fail_dailoug();
        }
    }

    public void spawnFlyingCar(Transform spawnArea)
    {
        // Requires an AutoCam on instantiatedCam, and makes the new car the player that the other
        // methods read.
        GameObject car = Instantiate(flyingCar, spawnArea.position, spawnArea.rotation);
        instantiatedCam.GetComponent<AutoCam>().SetTarget(car.transform);
        currentPlayer = car;
    }

    public void rateUSButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        ConsoliGSSUtills.logScreen("User Rated from Gameplay");
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }

    public void Dislike()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        ConsoliGSSUtills.logScreen("User Rated from Gameplay");
        // Logs the same screen text as rateUSButton, then opens the feedback email.
        ConsoliGSSUtills.sendFeedbackEmail();
    }

    public void hide_all_game_play_buttons()
    {
        gp_1.SetActive(false);
        gp_2.SetActive(false);
        gp_3.SetActive(false);
        // Also hides the plane minimap, which show_all_game_play_buttons does not turn back on.
        planeMiniMap.SetActive(false);
    }

    public void show_all_game_play_buttons()
    {
        gp_1.SetActive(true);
        gp_2.SetActive(true);
        gp_3.SetActive(true);
    }

    void objective_text(string text)
    {
        objective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = text;
    }

    void objective_textSec(int index)
    {
        secObjective_dailoug.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = secObjective[index];
    }

    public void openSecondaryObjective(int index)
    {
        secObjective_dailoug.SetActive(true);
        objective_textSec(index);
    }

    public void Ok_dailoug_pressed()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        objective_dailoug.SetActive(false);
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
    }

    public void Ok_dailoug_pressedSec()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        secObjective_dailoug.SetActive(false);
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
    }

    IEnumerator show_game_play_buttons_after_delay(float delay_time)
    {
        yield return new WaitForSeconds(delay_time);
        show_all_game_play_buttons();
    }

    /// <summary>
    /// The dialog shows at once, but time freezes and the ad call waits 0.5 s so the click sound
    /// and the dialog can finish first; a resume within that wait cancels both.
    /// </summary>
    public void pause_game_play()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Stop();
        }
        StartCoroutine(delayedTimeScaler_Pause());
        pause_dailoug.SetActive(true);
    }

    /// <summary>
    /// Waits 0.5 s; if resume has hidden the pause dialog by then, the coroutine stops with time
    /// and ads untouched. Otherwise it sets a near-zero time scale and requests ad 3.
    /// </summary>
    IEnumerator delayedTimeScaler_Pause()
    {
        yield return new WaitForSeconds(0.5f);
        if (!pause_dailoug.activeSelf)
        {
            yield break;
        }
        Time.timeScale = 0.0000001f;
        Debug.Log("Interstitial Call Sent Now Show Ad = Pause Interstitial");
        ConsoliGSSUtills.showAd(3);
    }

    /// <summary>
    /// Restores the buttons, normal time and the music that pause stopped.
    /// </summary>
    public void resume_game_play()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }
        show_all_game_play_buttons();
        Time.timeScale = 1;
        pause_dailoug.SetActive(false);
    }
   
    /// <summary>
    /// Resets time before the scene change, and removes the "Mouse X" and "Mouse Y" axes from the
    /// static CrossPlatformInputManager, which outlives the scene, when the camera has an AutoCam.
    /// It then destroys the player and camera and loads build index 2 asynchronously.
    /// </summary>
    public void restart_game_play()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Time.timeScale = 1;
        if (instantiatedCam != null)
        {
            if (instantiatedCam.GetComponent<AutoCam>())
            {
                CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse X");
                CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse Y");
            }
            Destroy(currentPlayer);
            Destroy(instantiatedCam);
        }
        gsh = null;
        // home loads build index 1 synchronously; this reloads index 2 instead.
        SceneManager.LoadSceneAsync(2);
    }

    public void home()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Time.timeScale = 1;
        if (instantiatedCam != null)
        {
            if (instantiatedCam.GetComponent<AutoCam>())
            {
                CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse X");
                CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse Y");
            }
            Destroy(currentPlayer);
            Destroy(instantiatedCam);
        }
        gsh = null;
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Closes the rate dialog and shows the completion dialog.
    /// </summary>
    public void not_now_rate()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        rate_us_dialoug.SetActive(false);
        level_complete.SetActive(true);
    }

    /// <summary>
    /// Sends the fail event, stops music, hides controls and the level object, and turns off the
    /// sound manager's listener. It then starts the delayed time freeze and ad.
    /// </summary>
    public void level_fail_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "level", "" + selectedLevel_Prefs, 1);
            ConsoliGSSUtills.logScreen("User Failed LevelNo : " + selectedLevel_Prefs);
            gsh = null;
            level_complete_or_fail_event = true;
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();
                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelFail);
            }
            hide_all_game_play_buttons();
            Handheld.Vibrate();
            level_fail.SetActive(true);
            totalLevels[selectedLevel_Prefs].SetActive(false);
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = false;
            }
            StartCoroutine(delayedTimeScaler_CompleteFail());
        }
    }

    /// <summary>
    /// Unlocks the next level only when the saved selected level equals the saved unlocked level.
    /// Completing saved level 4 with "unlockLevel" 4 raises it to 5; replaying level 2 leaves it at
    /// 4. Both values come from PlayerPrefs, not selectedLevel_Prefs.
    /// </summary>
    public void level_complete_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            level_complete_or_fail_event = true;
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "level", "" + selectedLevel_Prefs, 1);
            ConsoliGSSUtills.logScreen("User Completed LevelNo : " + selectedLevel_Prefs);
            gsh = null;
            if (PlayerPrefs.GetInt("Selected_level", 1) == PlayerPrefs.GetInt("unlockLevel", 1))
            {
                PlayerPrefs.SetInt("unlockLevel", PlayerPrefs.GetInt("unlockLevel", 1) + 1);
                unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
            }
            Handheld.Vibrate();
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();
                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelComplete);
            }
            hide_all_game_play_buttons();
            // The rate dialog opens once ever, the first time saved level 3 is completed; the
            // completion dialog is turned on with it either way.
            if (PlayerPrefs.GetInt("Selected_level", 1) == 3 && PlayerPrefs.GetInt("rateDialoug_show") != 1)
            {
                PlayerPrefs.SetInt("rateDialoug_show", 1);
                rate_us_dialoug.SetActive(true);
            }
            else
            {
                rate_us_dialoug.SetActive(false);
			}
            level_complete.SetActive(true);
            if (SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = false;
            }
            totalLevels[selectedLevel_Prefs].SetActive(false);
            StartCoroutine(delayedTimeScaler_CompleteFail());
        }
    }

    /// <summary>
    /// Waits 0.5 s in scaled time, nearly stops time, then asks showAds for the end-of-level ad.
    /// </summary>
    IEnumerator delayedTimeScaler_CompleteFail()
    {
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 0.0000001f;
        showAds();

    }

    /// <summary>
    /// Destroys the player and camera, then picks the next scene. Below level 10 the saved level
    /// goes up by one and this scene reloads, so level 9 moves to level 10. From level 10 up, the
    /// saved level is left as is, so the reload replays the same level. A number not below
    /// totalLevels.Length marks "Coming_From_GP" as "Yes" and loads build index 1.
    /// </summary>
    public void next_button_pressed()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.Stop_levelFail_Or_CompleteSound();
        }
        Destroy(currentPlayer);
        Destroy(instantiatedCam);
        Resources.UnloadUnusedAssets();
        if (selectedLevel_Prefs < totalLevels.Length)
        {
            if (selectedLevel_Prefs < 10)
            {
                PlayerPrefs.SetInt("Selected_level", PlayerPrefs.GetInt("Selected_level", 1) + 1);
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
            else
            {
                selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
        }
        else
        {
            PlayerPrefs.SetString("Coming_From_GP", "Yes");
            PlayerPrefs.SetInt("ChartBoastPart", 0);
            SceneManager.LoadScene(1);
        }
    }

    /// <summary>
    /// Requests ad 2 at most once per scene instance and sets "ChartBoastPart" back to 1.
    /// </summary>
    void showAds()
    {
        if (!displayAdsOnce)
        {
            displayAdsOnce = true;
            PlayerPrefs.SetInt("ChartBoastPart", 1);
            Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
            ConsoliGSSUtills.showAd(2);
        }
    }
    /// <summary>
    /// Goes through gsh, not this instance, and moves the camera between the player's
    /// "DropCargoCameraTarget" child and its child 0 on alternate calls.
    /// </summary>
    public void switchCargoDropCamera()
    {
        if (!isCargoDropCameraOn)
        {
            gsh.instantiatedCam.GetComponent<AutoCam>().SetTarget(currentPlayer.transform.Find("DropCargoCameraTarget"));
            isCargoDropCameraOn = true;
        }
        else
        {
            gsh.instantiatedCam.GetComponent<AutoCam>().SetTarget(currentPlayer.transform.GetChild(0));
            isCargoDropCameraOn = false;
        }
    }

   /// <summary>
   /// Uses up one drop per call: with 3 drops, calls leave 2, 1, then 0 and hide the button, and a
   /// fourth call returns at once.
   /// </summary>
   public void DropCargo() {
        if (chancesToDropCargo == 0)
        {
            return;
        }
        chancesToDropCargo--;
        if (chancesToDropCargo == 0)
        {
            cargoDropButton.SetActive(false);
        }
        chancesToDropCargoText.text = "" + chancesToDropCargo;
        int airDirectionChild = 0;

        Debug.Log("airDirection: "+ airDirection);
        // "backToFront" maps to 0, "frontToBack" to 1 and "noAir" to 2; any other string keeps 0.
        if (airDirection == "backToFront")
        {
            airDirectionChild = 0;
        }
        else if (airDirection == "frontToBack")
        {
            airDirectionChild = 1;
        }
        else if(airDirection=="noAir") {
            airDirectionChild = 2;
        }
        int cardinalDirectionChild = 0;
        
        // "northToSouth" maps to 0 and "eastToWest" to 1; anything else, such as level 6's
        // "noAir", keeps 0.
        if (cardinalDirection == "northToSouth")
        {
            cardinalDirectionChild = 0;
        }
        else if (cardinalDirection == "eastToWest")
        {
            cardinalDirectionChild = 1;
        }
        Debug.Log("cardinalDirection childNo: "+ cardinalDirectionChild);
        Debug.Log("childIndexNo childNo: "+ airDirectionChild);
        // The drop point is CardinalDirection, child[cardinal], child[air] under the player; level
        // 10 reads CardinalDirection/1/1.
        Vector3 dropPosition=currentPlayer.transform.Find("CardinalDirection").GetChild(cardinalDirectionChild).GetChild(airDirectionChild).position;
        Quaternion dropRotation=currentPlayer.transform.Find("CardinalDirection").GetChild(cardinalDirectionChild).GetChild(airDirectionChild).rotation;
        GameObject dropTarget=Instantiate(testingCube, dropPosition, dropRotation);
        // The cargo starts at the player's position with no rotation; its MoveTowardPointScript
        // gets the marker as target and a speed of 20.
        GameObject cargo = Instantiate(dropingCargoGameObject, currentPlayer.transform.position, Quaternion.Euler(0, 0, 0));
        cargo.GetComponent<MoveTowardPointScript>().target = dropTarget.transform;
        cargo.GetComponent<MoveTowardPointScript>().speed = 20;
    }

    /// <summary>
    /// Shows the player's "FlaresFollow" child and hides the button, so it runs once per level;
    /// isFlaresThrow is set here and not cleared in this class.
    /// </summary>
    public void FlayerThrow() {
        isFlaresThrow=true;
        currentPlayer.transform.Find("FlaresFollow").gameObject.SetActive(true);
        heatSinkFlaresThrowButton.SetActive(false);
        // Started by its string name, so renaming stopFlaresThrow breaks this call.
        StartCoroutine("stopFlaresThrow");
    }

    /// <summary>
    /// Hides the flares after 10 seconds of scaled time.
    /// </summary>
    IEnumerator stopFlaresThrow() {
        yield return new WaitForSeconds(10);
        currentPlayer.transform.Find("FlaresFollow").gameObject.SetActive(false);
    }
}
