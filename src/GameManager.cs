/*
 * Coordinates the game session. Start opens the menu, applies saved control and handedness
 * settings, and raises draw distances on graphics tiers above Tier1. EnterGame runs a coroutine
 * that shows the loading screen, may wait briefly for an interstitial ad, fills map 0 with
 * traffic, places and activates the active vehicle, then switches camera and screens to in-game;
 * CleanupLevel undoes this. Pause, mute and the backscreen share state: pausing saves time scale
 * and mute flag for restoring, and the backscreen remembers whether play was already paused.
 */
using System.Collections.Generic;
using UnityEngine;
using Scripts.VehicleScripts;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake only if still null, so the first GameManager to wake stays the shared
    /// instance.
    /// </summary>
    public static GameManager Instance;
    public UnityEngine.Audio.AudioMixer MainAudioMixer;
    public bool IsPaused { get; set; }
    public bool IsMuted { get; set; }
    public ControlMethods SelectedControlMethod;
    private float TimescaleBeforePause;
    private bool MutedStateBeforePause;
    public GameObject ButtonControlsContainer;
    public GameObject TiltControlsContainer;
    public bool AlwaysAskControlSelection;
    public bool IsAndroidTVBuild;
    public UIRoot NGUIUIRoot;
    public Camera NGUIUICamera;

    /// <summary>
    /// Active state of the first toggle object, captured in Awake; the touch and controller UI
    /// methods compare against it to skip redundant switches.
    /// </summary>
    private bool TouchModeFirstObjRef;
    /// <summary>
    /// Returns early on an empty list or when element 2 already matches the captured state, so a
    /// non-empty list needs at least three entries. Otherwise it re-enables every object and
    /// reapplies the saved control method so the matching joystick or tilt container shows.
    /// </summary>
    public void SetTouchUIMode()
    {
        if (ControllerInputToggleObjects.Count <= 0) { return; }
        if (ControllerInputToggleObjects[2].activeSelf == TouchModeFirstObjRef) { return; }
        for (int i = 0; i < ControllerInputToggleObjects.Count; i++)
        {
            ControllerInputToggleObjects[i].SetActive(true);
        }
        SetControlMethod(SaveDataManager.Instance.PlayerSettings.ControlMethod);
    }

    /// <summary>
    /// Counterpart of SetTouchUIMode: hides every toggle object unless element 2 already differs
    /// from the captured state.
    /// </summary>
    public void SetControllerUIMode()
    {
        if (ControllerInputToggleObjects.Count <= 0) { return; }
        if (ControllerInputToggleObjects[2].activeSelf != TouchModeFirstObjRef) { return; }
        for (int i = 0; i < ControllerInputToggleObjects.Count; i++)
        {
            ControllerInputToggleObjects[i].SetActive(false);
        }
    }

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
        // Keeps the screen awake, keeps running when unfocused, and caps the frame rate at 60.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.runInBackground = true;
        Application.targetFrameRate = 60;
        if (ControllerInputToggleObjects.Count > 0)
        {
            TouchModeFirstObjRef = ControllerInputToggleObjects[0].activeSelf;
        }
    }

    private void Start()
    {
        ScreenManager.Instance.SetScreen(ScreenManager.ScreenType.Menu, true);
        SetControlMethod(SaveDataManager.Instance.PlayerSettings.ControlMethod);
        SetHandedMode(SaveDataManager.Instance.PlayerSettings.IsRightHanded, true);

        // Tier1 keeps the scene's defaults; every other tier reaches the default branch, which
        // raises far clip to 2000, enlarges the skybox to match, loosens terrain detail limits and
        // selects quality level 1.
        switch (Graphics.activeTier)
        {
            case UnityEngine.Rendering.GraphicsTier.Tier1:
                break;
            case UnityEngine.Rendering.GraphicsTier.Tier2:
            default:
                CameraManager.Instance.SetCameraFarViewDistance(2000.0f);
                CameraManager.Instance.SetSkyboxScale(new Vector3(65, 65, 65));
                ActiveTerrain.heightmapPixelError = 150f;
                ActiveTerrain.basemapDistance = 500;
                ActiveTerrain.detailObjectDistance = 250f;
                ActiveTerrain.detailObjectDensity = 1f;
                ActiveTerrain.treeDistance = 1000f;
                QualitySettings.SetQualityLevel(1);
                break;
        }
    }

    /// <summary>
    /// Saves the choice, shows the button or tilt container only when no controller is active, and
    /// always hides the control-select screen.
    /// </summary>
    public void SetControlMethod(ControlMethods InMethod)
    {
        SelectedControlMethod = InMethod;
        SaveDataManager.Instance.PlayerSettings.ControlMethod = InMethod;
        SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Settings);
        // A choice made on the control-select screen is recorded, so it is not asked again.
        if (ScreenManager.Instance.CurrentScreen == ScreenManager.ScreenType.ControlSelect)
        {
            SaveDataManager.Instance.PlayerAnalytics.HasSelectedControls = true;
            SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);
        }
        if (InputManager.Instance.IsControllerActive == false)
        {
            switch (SelectedControlMethod)
            {
                case ControlMethods.Joystick:
                default:
                    ButtonControlsContainer.SetActive(true);
                    TiltControlsContainer.SetActive(false);
                    break;
                case ControlMethods.Tilt:
                    ButtonControlsContainer.SetActive(false);
                    TiltControlsContainer.SetActive(true);
                    break;
            }
        }
        ScreenManager.Instance.HideScreen(ScreenManager.ScreenType.ControlSelect);
    }

    public void ToggleHandedMode()
    {
        SetHandedMode(!IsRightHandedMode, true);
    }

    private bool IsRightHandedMode = true;
    public List<GameObject> RightHandedObjects = new List<GameObject>();
    public List<GameObject> LeftHandedObjects = new List<GameObject>();
    public UILabel HandedModeLabel;
    /// <summary>
    /// Shows one object set and hides the other; the label names the opposite mode as the next
    /// action. Only IsUserAction writes the setting to save data, and Start also passes true.
    /// </summary>
    public void SetHandedMode(bool WantRightHandedMode, bool IsUserAction = true)
    {
        IsRightHandedMode = WantRightHandedMode;
        for (int i = 0; i < RightHandedObjects.Count; i++)
        {
            RightHandedObjects[i].SetActive(IsRightHandedMode);
        }

        for (int i = 0; i < LeftHandedObjects.Count; i++)
        {
            LeftHandedObjects[i].SetActive(!IsRightHandedMode);
        }

        HandedModeLabel.text = "Switch to " + (IsRightHandedMode == true ? "left" : "right") + " handed mode";
        if (IsUserAction == true)
        {
            SaveDataManager.Instance.PlayerSettings.IsRightHanded = WantRightHandedMode;
            SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Settings);
        }
    }

    private void Update()
    {
        if (ScreenManager.Instance.IsIngame() == true)
        {
            // Scaled time, so the counter stops while paused at time scale 0.
            TimeSinceLevelEnter += Time.deltaTime;
        }

        if (InputManager.Instance.GetBackscreenKey() == true)
        {
            JarLoader.DoHapticFeedback(1);
            // In game and not paused, the back key opens the pause screen; anywhere else,
            // including while already paused, it opens or closes the backscreen.
            if (ScreenManager.Instance.IsIngame() == true && IsPaused == false)
            {
                ScreenManager.Instance.SetScreen(ScreenManager.ScreenType.Pause, true);
                SetPausedState(true);
            }
            else
            {
                ToggleBackscreen();
            }
        }

        if (InputManager.Instance.IsControllerActive && ScreenManager.Instance.IsIngame())
        {
            if (InputManager.Instance.GetTopButton() == true)
            {
                CameraManager.Instance.NextCameraAngle();
            }

            if (InputManager.Instance.GetRightButton() == true)
            {
                VehicleManager.Instance.NextSiren();
            }
        }
    }

    public bool WasPausedBeforeBackscreen { get; set; }
    public float MaxInterstitialWaitTime = 3.0f;
    public bool IsBackscreenOpen { get; set; }
    public UITweener BikeSelectFlash;
    public List<GameObject> MapObjects = new List<GameObject>();
    public List<Transform> SpawnPositions = new List<Transform>();
    public UnityEngine.Terrain ActiveTerrain;
    public int ActiveMapID { get; set; }

    /// <summary>
    /// MapID must index both MapObjects and SpawnPositions; every map is hidden before the chosen
    /// one is shown, and the active vehicle moves to that map's spawn.
    /// </summary>
    public void SetMap(int MapID)
    {
        ActiveMapID = MapID;
        for (int i = 0; i < MapObjects.Count; i++)
        {
            MapObjects[i].SetActive(false);
        }
        MapObjects[MapID].SetActive(true);

        if (TrafficLaneManager.Instance != null)
        {
            TrafficLaneManager.Instance.SetActiveMap(MapID);
        }

        VehicleManager.Instance.GetActiveVehicle().Container.transform.position = SpawnPositions[ActiveMapID].position;
        VehicleManager.Instance.GetActiveVehicle().Container.transform.rotation = SpawnPositions[ActiveMapID].rotation;
    }

    public void EnterGame()
    {
        StartCoroutine(LevelEnterCoroutine());
    }

    public int AnalyticsTotalRefuels { get; set; }
    public int AnalyticsTotalInterstitialImpressions { get; set; }
    public int AnalyticsTotalBannerImpressions { get; set; }

    /// <summary>
    /// Sends four session summary events, each labelled with the refuel count.
    /// </summary>
    private void OnApplicationQuit()
    {
        GoogleAnalytics.Instance.LogEvent("Session Exit Stats", AnalyticsTotalRefuels + " Refuels", AnalyticsTotalInterstitialImpressions + " Interstitial Impressions", 0);
        GoogleAnalytics.Instance.LogEvent("Session Exit Stats", AnalyticsTotalRefuels + " Refuels", AnalyticsTotalBannerImpressions + " Banner Impressions", 0);
        GoogleAnalytics.Instance.LogEvent("Session Exit Stats", AnalyticsTotalRefuels + " Refuels", VehicleManager.Instance.TotalDriveDistanceSession + " Miles Driven (Session)", 0);
        GoogleAnalytics.Instance.LogEvent("Session Exit Stats", AnalyticsTotalRefuels + " Refuels", VehicleManager.Instance.TotalDriveDistance + " Miles Driven (Total)", 0);
    }

    public float LastInterstitialTime { get; set; }
    /// <summary>
    /// Waits use real time because the time scale may be 0 from pausing.
    /// </summary>
    private System.Collections.IEnumerator LevelEnterCoroutine()
    {
        ScreenManager.Instance.SetScreen(ScreenManager.ScreenType.Loading, true);
        yield return new WaitForSecondsRealtime(0.5f);

        // An interstitial is tried only when requested, outside the TV build, and at least 60
        // seconds of level time after the last recorded one.
        if (InterstitialWanted == true && IsAndroidTVBuild == false && Time.timeSinceLevelLoad - LastInterstitialTime >= 60)
        {
            AdMob_Manager.Instance.LoadInterstitial(true, false);
            float TotalWaitTime = 0.0f;
            // Polls once per frame until the ad is ready, loading stops, or more than
            // MaxInterstitialWaitTime has accumulated.
            while (AdMob_Manager.Instance.IntIsReady == false &&
            AdMob_Manager.Instance.IntIsLoading == true &&
            TotalWaitTime <= MaxInterstitialWaitTime)
            {
                TotalWaitTime += Time.deltaTime;
                yield return null;
            }

            // Counts as handled unless the wait timed out while still loading; in that case
            // LastInterstitialTime is left unchanged, so the next entry may try again, and
            // SetMinFuel is not called.
            if (AdMob_Manager.Instance.IntIsReady == true || AdMob_Manager.Instance.IntWantedVisible == false || AdMob_Manager.Instance.IntIsLoading == false)
            {
                yield return new WaitForEndOfFrame();
                yield return new WaitForSecondsRealtime(0.5f);
                LastInterstitialTime = Time.timeSinceLevelLoad;
                FuelManager.Instance.SetMinFuel();
            }
        }
        else
        {
            yield return new WaitForSecondsRealtime(0.5f);
        }
        // Runs on every path, including a load still pending after the timeout.
        AdMob_Manager.Instance.CancelInterstitial();

        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        if (TrafficLaneManager.Instance != null)
        {
            // Map 0 is filled to 150 AI vehicles on Tier1 and 600 otherwise, all in one frame; the
            // loop ends only if each spawn raises TotalAIVehicles. Other maps get no traffic here.
            int TrafficMax = Graphics.activeTier == UnityEngine.Rendering.GraphicsTier.Tier1 ? 150 : 600;
            switch (ActiveMapID)
            {
                case 0:
                    while (TrafficLaneManager.Instance.TotalAIVehicles < TrafficMax)
                    {
                        TrafficLaneManager.Instance.SpawnRandomTrafficVehicle();
                    }
                    break;
                default:

                    break;
            }
        }
        yield return new WaitForEndOfFrame();
        // Restarts the in-game timer just before the vehicle is placed.
        TimeSinceLevelEnter = 0;
        if (TrafficLaneManager.Instance != null)
        {
            TrafficLaneManager.Instance.ClearMonitoredTransforms();
            TrafficLaneManager.Instance.AddMonitoredTransform(VehicleManager.Instance.GetActiveVehicle().Container.transform);
        }
        // The vehicle is placed at the spawn for ActiveMapID before it is activated, and its drive
        // distance is saved at the start of the run.
        VehicleManager.Instance.GetActiveVehicle().Container.transform.position = SpawnPositions[ActiveMapID].position;
        VehicleManager.Instance.GetActiveVehicle().Container.transform.rotation = SpawnPositions[ActiveMapID].rotation;
        VehicleManager.Instance.GetActiveVehicle().Container.SetActive(true);
        VehicleManager.Instance.SaveDriveDistance();
        AccelerometerManager.Instance.SetCalibrationAngle();
        CameraManager.Instance.SetFollowTarget(VehicleManager.Instance.GetActiveVehicle().Camera3rdPersonTransform);
        yield return new WaitForEndOfFrame();
        UnfreezeManager.Instance.ShowAllPhysicalObjects();
        yield return new WaitForEndOfFrame();
        CameraManager.Instance.SetCameraMode(CameraManager.CameraMode.Ingame);
        ScreenManager.Instance.SetScreen(ScreenManager.ScreenType.Ingame, true);
        // Applies the saved view's FOV and near clip after the mode switch, because SetCameraMode
        // reset them; IsUserSet is false, so no message shows.
        CameraManager.Instance.SetCameraAngle(CameraManager.Instance.CameraAngle);

        // By default the control-select screen appears only until a choice has been recorded; with
        // AlwaysAskControlSelection it appears on every entry unless a controller is active.
        if (AlwaysAskControlSelection == false)
        {
            if (SaveDataManager.Instance.PlayerAnalytics.HasSelectedControls == false)
            {
                ScreenManager.Instance.SetScreen(ScreenManager.ScreenType.ControlSelect, true);
            }
        }
        else
        {
            if (InputManager.Instance.IsControllerActive == false)
            {
                ScreenManager.Instance.SetScreen(ScreenManager.ScreenType.ControlSelect, true);
            }
        }
    }

    /// <summary>
    /// Stopping rewinds and disables the tween and forces the widget back to white, so it does not
    /// stay on a mid-flash colour.
    /// </summary>
    public void SetIngameBikeSelectFlashState(bool IsFlashing)
    {
        if (IsFlashing)
        {
            BikeSelectFlash.PlayForward();
        }
        else
        {
            BikeSelectFlash.ResetToBeginning();
            BikeSelectFlash.enabled = false;
            BikeSelectFlash.GetComponent<UIWidget>().color = Color.white;
        }
    }

    /// <summary>
    /// Unpauses first so time scale and sound are restored, then hides physical objects and returns
    /// the camera to menu mode. Every vehicle, not only the active one, has motion and drag zeroed,
    /// is reset through its bike or car script and is deactivated; traffic and touch input are
    /// cleared too.
    /// </summary>
    public void CleanupLevel()
    {
        SetPausedState(false);
        UnfreezeManager.Instance.HideAllPhysicalObjects();
        CameraManager.Instance.SetCameraMode(CameraManager.CameraMode.Menu);
        for (int i = 0; i < VehicleManager.Instance.Vehicles.Count; i++)
        {
            Rigidbody RigRef = VehicleManager.Instance.Vehicles[i].SelfRigidbody;
            RigRef.velocity = Vector3.zero;
            RigRef.angularVelocity = Vector3.zero;
            RigRef.drag = 0f;
            if (VehicleManager.Instance.Vehicles[i].BikeScript != null)
            {
                VehicleManager.Instance.Vehicles[i].BikeScript.SelfBikeAnimation.Respawn();
            }
            else if (VehicleManager.Instance.Vehicles[i].CarScript != null)
            {
                VehicleManager.Instance.Vehicles[i].CarScript.ResetVehicle();
            }
            VehicleManager.Instance.Vehicles[i].Container.SetActive(false);
        }

        if (TrafficLaneManager.Instance != null)
        {
            TrafficLaneManager.Instance.DespawnAllTraffic();
            TrafficLaneManager.Instance.ClearMonitoredTransforms();
        }

        if (Joystick_NGUI.Instance != null)
        {
            Joystick_NGUI.Instance.ResetPosition();
        }

        if (InputManager.Instance != null)
        {
            InputManager.Instance.SetAxis("Vertical_TouchInput", 0.0f);
            InputManager.Instance.SetAxis("Lean_TouchInput", 0.0f);
            InputManager.Instance.SetAxis("Horizontal_TouchInput", 0.0f);
            InputManager.Instance.SetAxis("Acceleration", 0.0f);
        }
    }

    /// <summary>
    /// Runs on both gaining and losing focus, clearing the joystick and touch axes so no input
    /// stays held.
    /// </summary>
    private void OnApplicationFocus(bool IsFocused)
    {
        if (Joystick_NGUI.Instance != null)
        {
            Joystick_NGUI.Instance.ResetPosition();
        }

        if (InputManager.Instance != null)
        {
            InputManager.Instance.SetAxis("Vertical_TouchInput", 0.0f);
            InputManager.Instance.SetAxis("Lean_TouchInput", 0.0f);
            InputManager.Instance.SetAxis("Horizontal_TouchInput", 0.0f);
            InputManager.Instance.SetAxis("Acceleration", 0.0f);
        }
    }

    public void CarDestroyed()
    {
        VehicleManager.Instance.FlipVehicle();
    }

    /// <summary>
    /// A car body goes kinematic while moved, then gets its velocities back so motion continues. A
    /// downward ray from 10 units above the destination snaps it to the first surface hit, and
    /// MovementAmount is recomputed so the camera shifts by the distance actually moved. A bike
    /// moves by the raw amount.
    /// </summary>
    public void SeamlessTeleport(Vector3 MovementAmount)
    {
        VehicleData ActiveVeh = VehicleManager.Instance.GetActiveVehicle();
        if (ActiveVeh.CarScript != null)
        {
            Vector3 Velocity = ActiveVeh.CarScript.SelfRigidbody.velocity;
            Vector3 AngularVelocity = ActiveVeh.CarScript.SelfRigidbody.angularVelocity;
            ActiveVeh.CarScript.SelfRigidbody.isKinematic = true;
            Vector3 FinalPos = ActiveVeh.CarScript.transform.position + MovementAmount;
            RaycastHit Hit;
            if (Physics.Raycast(FinalPos + (Vector3.up * 10.0f), Vector3.down, out Hit))
            {
                FinalPos = Hit.point;
                MovementAmount = FinalPos - ActiveVeh.CarScript.transform.position;
            }
            ActiveVeh.CarScript.SelfRigidbody.position = FinalPos;
            ActiveVeh.CarScript.SelfRigidbody.isKinematic = false;
            ActiveVeh.CarScript.SelfRigidbody.velocity = Velocity;
            ActiveVeh.CarScript.SelfRigidbody.angularVelocity = AngularVelocity;
        }
        else if (ActiveVeh.BikeScript != null)
        {
            ActiveVeh.BikeScript.transform.position += MovementAmount;
        }
        CameraManager.Instance.SeamlessTeleport(MovementAmount);
    }

    public void ToggleBackscreen()
    {
        SetBackscreenState(!IsBackscreenOpen);
    }

    /// <summary>
    /// Does nothing when already in the requested state, so a second open cannot overwrite the
    /// pause state saved by the first.
    /// </summary>
    public void SetBackscreenState(bool BackscreenState)
    {
        if (IsBackscreenOpen == BackscreenState) { return; }
        IsBackscreenOpen = BackscreenState;
        if (IsBackscreenOpen == true)
        {
            WasPausedBeforeBackscreen = IsPaused;
            SetPausedState(true);
            IAS_Manager.RefreshBanners();
            ScreenManager.Instance.SetScreen(ScreenManager.ScreenType.Backscreen, false);
        }
        else
        {
            // Closing restores the pause state from before opening, so a game paused from the
            // pause screen stays paused.
            SetPausedState(WasPausedBeforeBackscreen);
            IAS_Manager.RefreshBanners();
            ScreenManager.Instance.HideScreen(ScreenManager.ScreenType.Backscreen);
        }
    }

    public void TogglePausedState()
    {
        SetPausedState(!IsPaused);
    }

    /// <summary>
    /// The early return keeps a second pause from saving time scale 0 and muted as the values to
    /// restore.
    /// </summary>
    public void SetPausedState(bool PauseState)
    {
        if (IsPaused == PauseState) { return; }
        IsPaused = PauseState;
        if (PauseState == true)
        {
            MutedStateBeforePause = IsMuted;
            TimescaleBeforePause = Time.timeScale;
            SetMutedState(true);
            Time.timeScale = 0.0f;
        }
        else
        {
            SetMutedState(MutedStateBeforePause);
            Time.timeScale = TimescaleBeforePause;
        }
    }

    public void SetMutedState(bool MutedState)
    {
        if (IsMuted == MutedState) { return; }
        IsMuted = MutedState;
        // -80 dB on the mixer's MasterVolume parameter silences output; 0 dB restores it.
        MainAudioMixer.SetFloat("MasterVolume", MutedState == true ? -80.0f : 0f);
    }

    public bool InterstitialWanted { get; set; }
    public float TimeSinceLevelEnter { get; set; }

    #region Links
    /// <summary>
    /// Picks between a store developer page and an external page carrying the app identifier,
    /// depending on whether the identifier contains a fixed prefix.
    /// </summary>
    public void OpenMoreGamesLink()
    {
        if (Application.identifier.Contains("com.samplestudio."))
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
        }
        else
        {
            Application.OpenURL("http://www.samplestudio.example/moregames.php?ref=" + Application.identifier);
        }
    }

    /// <summary>
    /// Opens the store listing for this application's identifier.
    /// </summary>
    public void OpenRateLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    #endregion
    /// <summary>
    /// Objects swapped by SetTouchUIMode and SetControllerUIMode; index 0 seeds
    /// TouchModeFirstObjRef and index 2 is the one compared.
    /// </summary>
    public List<GameObject> ControllerInputToggleObjects = new List<GameObject>();

    /// <summary>
    /// Stored in player settings; any value other than Tilt shows the button controls.
    /// </summary>
    public enum ControlMethods
    {
        Joystick = 0,
        Tilt = 1
    }
}
