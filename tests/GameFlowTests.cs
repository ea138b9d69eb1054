using UnityEngine;
using UnityEngine.Rendering;
using Xunit;
using Screen = ScreenManager.ScreenType;

public class GameFlowTests : SceneTest
{
    [Fact]
    public void StartUpShowsTheMenuWithTheSavedSettings()
    {
        // Saved before Build, so start-up has these settings to read.
        PlayerPrefs.SetInt("ControlMethod", (int)GameManager.ControlMethods.Tilt);
        PlayerPrefs.SetInt("IsRightHanded", 0);
        PlayerPrefs.SetInt("CameraAngle", 3);
        SceneBuilder.Build();
        Frames(1);

        Assert.Equal(Screen.Menu, ScreenManager.Instance.CurrentScreen);
        Assert.True(Shown(Screen.Menu) && !Shown(Screen.Loading) && !Shown(Screen.Ingame));
        Assert.True(Game.TiltControlsContainer.activeSelf && !Game.ButtonControlsContainer.activeSelf);
        Assert.True(Game.LeftHandedObjects[0].activeSelf && !Game.RightHandedObjects[0].activeSelf);
        Assert.Equal(3, Cam.CameraAngle);
        Assert.True(SoundManager.Instance.Sounds[0].isPlaying);
        // The scene test does not run at Tier1, so these are the raised values; the Tier1 test
        // expects half the far plane.
        Assert.Equal(2000f, Cam.MainCamera.farClipPlane);
        Assert.Equal(65f, Cam.Skybox.localScale.x);
        Assert.Equal(1000f, Game.ActiveTerrain.treeDistance);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void Tier1KeepsTheSceneDefaults()
    {
        SceneBuilder.Build();
        // Set after Build but before the first frame runs.
        Graphics.activeTier = GraphicsTier.Tier1;
        Frames(1);
        Assert.Equal(1000f, Cam.MainCamera.farClipPlane);
        Assert.Equal(200f, Cam.MainCamera.layerCullDistances[LayerMask.NameToLayer("Water")]);
    }

    [Fact]
    public void SetMapShowsThatMapAndPlacesTheVehicle()
    {
        Game.SetMap(1);
        Assert.True(Game.MapObjects[1].activeSelf && !Game.MapObjects[0].activeSelf);
        Near(Game.SpawnPositions[1].position, Car.Container.transform.position);
    }

    [Fact]
    public void EnterGameLoadsTheLevelAndAsksTheControlChoiceOnce()
    {
        Game.InterstitialWanted = true;
        Game.LastInterstitialTime = -60f;
        // atan2(0.5, 0.5) gives a calibration angle of 45°.
        Input.acceleration = new Vector3(0f, -0.5f, 0.5f);
        Game.SetMap(0);
        Game.EnterGame();
        Assert.Equal(Screen.Loading, ScreenManager.Instance.CurrentScreen);
        Frames(100);

        Assert.Equal(25f, FuelManager.Instance.Fuel);
        Assert.Equal(600, TrafficLaneManager.Instance.TotalAIVehicles);
        Assert.True(Car.Container.activeSelf);
        Assert.Equal(45f, AccelerometerManager.Instance.CalibrationAngle, 3);
        Assert.Equal(CameraManager.CameraMode.Ingame, Cam.CurrentCameraMode);
        Near(Target.position + new Vector3(0, 3, -6), Cam.MainCamera.transform.position);
        // No control method has been picked in this run, so control select follows loading.
        Assert.Equal(Screen.ControlSelect, ScreenManager.Instance.CurrentScreen);

        // Once a method is picked, the second EnterGame below goes straight to the game.
        Game.SetControlMethod(GameManager.ControlMethods.Tilt);
        Assert.True(ScreenManager.Instance.IsIngame() && Shown(Screen.Ingame) && !Shown(Screen.ControlSelect));
        Game.CleanupLevel();
        // As in a scene that has no traffic lane manager.
        TrafficLaneManager.Instance = null;
        Game.EnterGame();
        Frames(100);
        Assert.True(ScreenManager.Instance.IsIngame() && Car.Container.activeSelf);
    }

    [Fact]
    public void TrafficIsShownOnlyNearTheVehicle()
    {
        EnterLevel();
        Frames(1);
        int Shown = System.Array.FindAll(Object.FindObjectsOfType<Renderer>(), r => r.gameObject.name == "Traffic Car(Clone)").Length;
        // Of the 600 traffic cars, only some but not all have a renderer.
        Assert.InRange(Shown, 1, 599);
    }

    [Fact]
    public void BackKeyInGamePausesAndMutes()
    {
        EnterLevel();
        Press(KeyCode.Escape);
        float Volume;
        Game.MainAudioMixer.GetFloat("MasterVolume", out Volume);
        Assert.True(Game.IsPaused && Shown(Screen.Pause));
        // Muting sets MasterVolume to -80; unpausing puts it back to 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(-80f, Volume);

        Game.TogglePausedState();
        Game.MainAudioMixer.GetFloat("MasterVolume", out Volume);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, Volume);
    }

    [Fact]
    public void UnpauseGivesBackTheTimeScaleAndMuteFoundAtPause()
    {
        Time.timeScale = 0.5f;
        Game.SetMutedState(true);
        // A second pause must not replace the 0.5 saved by the first with 0.
        Game.SetPausedState(true);
        Game.SetPausedState(true);
        Game.SetPausedState(false);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(Game.IsMuted);
    }

    [Fact]
    public void BackScreenOpensOverTheMenuAndGivesBackThePauseState()
    {
        // Escape on the menu opens the back screen over it and pauses, while Menu stays the
        // current screen.
        Press(KeyCode.Escape);
        Assert.True(Game.IsBackscreenOpen && Game.IsPaused && Shown(Screen.Backscreen) && Shown(Screen.Menu));
        Assert.Equal(Screen.Menu, ScreenManager.Instance.CurrentScreen);
        Game.ToggleBackscreen();
        Assert.False(Game.IsPaused || Shown(Screen.Backscreen));

        // Closing the back screen gives back the pause state it found, here paused.
        Game.SetPausedState(true);
        Game.SetBackscreenState(true);
        Game.SetBackscreenState(false);
        Assert.True(Game.IsPaused);
    }

    [Fact]
    public void SetControlMethodShowsItsContainerAndSavesIt()
    {
        Game.SetControlMethod(GameManager.ControlMethods.Tilt);
        Assert.True(Game.TiltControlsContainer.activeSelf && !Game.ButtonControlsContainer.activeSelf);
        // Tilt is saved as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("ControlMethod"));

        // While a controller is active, picking Joystick leaves the containers as they were.
        InputManager.Instance.IsControllerActive = true;
        Game.SetControlMethod(GameManager.ControlMethods.Joystick);
        Assert.True(Game.TiltControlsContainer.activeSelf && !Game.ButtonControlsContainer.activeSelf);
    }

    [Fact]
    public void ToggleHandedModeSwapsTheObjectsAndSaves()
    {
        Game.ToggleHandedMode();
        Assert.True(Game.LeftHandedObjects[0].activeSelf && !Game.RightHandedObjects[0].activeSelf);
        Assert.Equal("Switch to right handed mode", Game.HandedModeLabel.text);
        Assert.Equal(0, PlayerPrefs.GetInt("IsRightHanded"));
    }

    [Fact]
    public void ControllerAndTouchInputSwitchTheUIMode()
    {
        Press(KeyCode.JoystickButton1);
        Assert.True(InputManager.Instance.IsControllerActive);
        // A controller hides all toggle objects, and a touch shows them again.
        Assert.True(Game.ControllerInputToggleObjects.TrueForAll(o => !o.activeSelf));
        Press(KeyCode.Mouse0);
        Assert.False(InputManager.Instance.IsControllerActive);
        Assert.True(Game.ControllerInputToggleObjects[2].activeSelf);
        Assert.True(Game.ButtonControlsContainer.activeSelf && !Game.TiltControlsContainer.activeSelf);
    }

    [Fact]
    public void ControllerButtonsInGameChangeTheAngleAndCycleTheSirens()
    {
        EnterLevel();
        // Button 3 changes the angle, and button 1 cycles siren 0, siren 1 and none.
        Press(KeyCode.JoystickButton3);
        Assert.Equal(1, Cam.CameraAngle);
        Press(KeyCode.JoystickButton1);
        Assert.True(Car.Sirens[0].activeSelf && !Car.Sirens[1].activeSelf);
        Press(KeyCode.JoystickButton1);
        Assert.True(!Car.Sirens[0].activeSelf && Car.Sirens[1].activeSelf);
        Press(KeyCode.JoystickButton1);
        Assert.True(!Car.Sirens[0].activeSelf && !Car.Sirens[1].activeSelf);
    }

    [Fact]
    public void BikeSelectFlashPlaysAndResets()
    {
        Game.SetIngameBikeSelectFlashState(true);
        Frames(30);
        Assert.True(Game.BikeSelectFlash.enabled && Game.BikeSelectFlash.tweenFactor > 0.4f);
        // Made red so the reset to white can be seen.
        Game.BikeSelectFlash.GetComponent<UIWidget>().color = new Color(1, 0, 0, 1);
        Game.SetIngameBikeSelectFlashState(false);
        Assert.False(Game.BikeSelectFlash.enabled);
        Assert.Equal(0f, Game.BikeSelectFlash.tweenFactor);
        Assert.Equal(Color.white, Game.BikeSelectFlash.GetComponent<UIWidget>().color);
    }

    [Fact]
    public void CleanupLevelAndFocusChangeResetTheLevelAndInput()
    {
        EnterLevel();
        Car.SelfRigidbody.velocity = new Vector3(0, 0, 10);
        Game.SetPausedState(true);
        InputManager.Instance.SetAxis("Vertical_TouchInput", 1f);
        Game.CleanupLevel();
        Assert.False(Game.IsPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Car.Container.activeSelf);
        Near(Vector3.zero, Car.SelfRigidbody.velocity);
        Assert.Equal(0, TrafficLaneManager.Instance.TotalAIVehicles);
        Assert.Equal(CameraManager.CameraMode.Menu, Cam.CurrentCameraMode);
        Assert.False(UnfreezeManager.Instance.UnfreezeRigidbodies[0].GetComponent<Renderer>().enabled);
        Assert.Equal(0f, InputManager.Instance.Axes["Vertical_TouchInput"]);

        InputManager.Instance.SetAxis("Lean_TouchInput", 1f);
        Joystick_NGUI.Instance.Stick.localPosition = new Vector3(20, 0, 0);
        // Losing focus clears the lean axis and centres the stick.
        EngineLoop.SendToAll("OnApplicationFocus", false);
        Assert.Equal(0f, InputManager.Instance.Axes["Lean_TouchInput"]);
        Near(Vector3.zero, Joystick_NGUI.Instance.Stick.localPosition);
    }

    [Fact]
    public void CarDestroyedPutsTheCarUpright()
    {
        EnterLevel();
        // Upside down and facing +x; the car is set upright and keeps its heading.
        Car.Container.transform.rotation = Quaternion.Euler(0, 90, 180);
        Car.SelfRigidbody.velocity = new Vector3(5, 0, 0);
        Game.CarDestroyed();
        Near(Vector3.up, Car.Container.transform.rotation * Vector3.up);
        Near(Vector3.right, Car.Container.transform.forward);
        Near(Vector3.zero, Car.SelfRigidbody.velocity);
    }

    [Fact]
    public void StoreLinksFollowThePackageIdentifier()
    {
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Sample+Studio", Printed(Game.OpenMoreGamesLink));
        Assert.Contains("details?id=com.samplestudio.citydriving", Printed(Game.OpenRateLink));
        // A different identifier moves the more-games link to a page that takes the identifier as
        // ref.
        Application.identifier = "com.other.game";
        Assert.Contains("moregames.php?ref=com.other.game", Printed(Game.OpenMoreGamesLink));
    }

    [Fact]
    public void QuitLogsTheSessionExitStats()
    {
        PlayerPrefs.SetFloat("TotalDriveDistance", 5f);
        SceneBuilder.Build();
        Frames(1);
        EnterLevel();
        // 1609.344 m is one mile, so about one second of frames at this speed adds one mile to the
        // saved 5, giving 6.
        Car.SelfRigidbody.velocity = new Vector3(0, 0, 1609.344f);
        Frames(60);
        string Output = Printed(() => EngineLoop.SendToAll("OnApplicationQuit"));
        Assert.InRange(VehicleManager.Instance.TotalDriveDistanceSession, 0.99f, 1.01f);
        Assert.Contains("Session Exit Stats | 0 Refuels | " + VehicleManager.Instance.TotalDriveDistanceSession + " Miles Driven (Session)", Output);
        Assert.InRange(VehicleManager.Instance.TotalDriveDistance, 5.99f, 6.01f);
        Assert.Contains("| " + VehicleManager.Instance.TotalDriveDistance + " Miles Driven (Total)", Output);
        Assert.Equal(4, Output.Split("Session Exit Stats").Length - 1);
    }
}
