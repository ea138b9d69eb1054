/*
 * Creates every object of the scene in one pass, each manager on an object of its own name, and
 * wires GameManager last, once everything it is given exists. New, NewAt and Add are the shared
 * builders: parent, visibility and position are set as an object is made. Two maps with a spawn
 * point and lanes each, two player vehicles, three props and the animated scenery get fixed
 * positions that the scripts' distances are measured against.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Scripts.VehicleScripts;

/// <summary>
/// Builds the game's scene in code, as loading it in Unity would: every object and inspector value
/// that the scripts read. What starts hidden stays hidden until the scripts show it.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Player objects go on this layer, and UnfreezeManager gets it as the mask bit 1 &lt;&lt; 8 =
    /// 256.
    /// </summary>
    public const int PlayerLayer = 8;

    private static GameObject New(string Name, GameObject Parent = null, bool Active = true)
    {
        var Obj = new GameObject(Name);
        // A null parent leaves the object at the root; Active false builds it hidden.
        Obj.transform.parent = Parent == null ? null : Parent.transform;
        Obj.SetActive(Active);
        return Obj;
    }

    private static GameObject NewAt(string Name, GameObject Parent, float X, float Y, float Z)
    {
        GameObject Obj = New(Name, Parent);
        // Set after parenting, so this is a world position, not an offset from the parent.
        Obj.transform.position = new Vector3(X, Y, Z);
        return Obj;
    }

    private static T Add<T>(string Name, GameObject Parent = null) where T : Component, new()
    {
        return New(Name, Parent).AddComponent<T>();
    }

    private static Renderer AddRenderer(GameObject Obj)
    {
        var Shown = Obj.AddComponent<Renderer>();
        // Each renderer gets a new Material of its own, so no two objects share one.
        Shown.sharedMaterial = new Material();
        return Shown;
    }

    public static void Build()
    {
        EngineLoop.ClearScene();
        Graphics.activeTier = GraphicsTier.Tier2;
        Application.identifier = "com.samplestudio.citydriving";

        // Input first, so that a button's frame has switched the input mode before GameManager
        // reads it, as the script execution order would set it.
        var Inputs = Add<InputManager>("InputManager");
        Add<SaveDataManager>("SaveDataManager");

        GameObject UI = New("UI Root");
        var Root = UI.AddComponent<UIRoot>();
        var UICamera = Add<Camera>("UI Camera", UI);
        var Screens = Add<ScreenManager>("ScreenManager");
        // One screen per ScreenType name in enum order, all hidden, so ScreenManager's
        // Screens[(int)Type] finds the right object.
        foreach (string Name in System.Enum.GetNames(typeof(ScreenManager.ScreenType)))
        {
            Screens.Screens.Add(New(Name + " Screen", UI, false));
        }
        GameObject ButtonControls = New("Button Controls", UI);
        GameObject TiltControls = New("Tilt Controls", UI);
        GameObject PauseButton = New("Pause Button", UI);
        var Joystick = ButtonControls.AddComponent<Joystick_NGUI>();
        Joystick.Stick = NewAt("Stick", ButtonControls, 0, 0, 0).transform;
        var HandedLabel = Add<UILabel>("Handed Mode Label", UI);
        var Flash = Add<UITweener>("Bike Select Flash", UI);
        Flash.gameObject.AddComponent<UIWidget>();
        // Left disabled, so the flash does not play until a script enables it.
        Flash.enabled = false;
        var Messages = Add<IngameMessageManager>("IngameMessageManager");
        // The label starts hidden; IngameMessageManager.Update does nothing until ShowMessage
        // shows it.
        Messages.MessageLabel = New("Message Label", UI, false).AddComponent<UILabel>();

        var Sounds = Add<SoundManager>("SoundManager");
        // Index 0, matching SoundList.MenuMusic.
        Sounds.Sounds.Add(Add<AudioSource>("Menu Music", Sounds.gameObject));

        var MainCamera = NewAt("Main Camera", null, 0, 10, -10).AddComponent<Camera>();
        // With WaterHeight 0 the camera counts as in water once it goes below y = 0; it starts at
        // y = 10.
        MainCamera.gameObject.AddComponent<WaterDetectionHandler>().WaterHeight = 0f;
        MainCamera.gameObject.AddComponent<LimitRenderDistance>().RenderLimitData.Add(new LayerRenderLimitData { LayerName = "Water", RenderDistance = 200f });
        var Cameras = Add<CameraManager>("CameraManager");
        Cameras.MainCamera = MainCamera;
        Cameras.UICamera = UICamera;
        Cameras.UnderwaterUIOverlay = New("Underwater Overlay", UI, false);
        Cameras.Skybox = New("Skybox").transform;

        var Terrain = Add<Terrain>("Terrain");
        var Maps = new List<GameObject>();
        var Spawns = new List<Transform>();
        var Traffic = Add<TrafficLaneManager>("TrafficLaneManager");
        // Map 0 starts shown and map 1 hidden. Spawn and lanes sit at MapID * 500 on x and z: map
        // 1's spawn is at (500, 0, 500) and its six lane points at x 505 and 495, z 550, 700 and
        // 1500.
        for (int MapID = 0; MapID < 2; MapID++)
        {
            GameObject Map = New("Map " + MapID, null, MapID == 0);
            Maps.Add(Map);
            Spawns.Add(NewAt("Spawn " + MapID, Map, MapID * 500f, 0f, MapID * 500f).transform);
            GameObject Lanes = New("Lanes " + MapID, Map);
            Traffic.MapLanes.Add(Lanes.transform);
            // Two lanes; the last points lie beyond the traffic's show distance from the spawn.
            foreach (float Distance in new[] { 50f, 200f, 1000f })
            {
                NewAt("Lane Point", Lanes, MapID * 500f + 5f, 0f, MapID * 500f + Distance);
                NewAt("Lane Point", Lanes, MapID * 500f - 5f, 0f, MapID * 500f + Distance);
            }
        }
        // The traffic prefab is kept hidden; TrafficLaneManager spawns copies of it at lane
        // points.
        GameObject TrafficCar = New("Traffic Car", null, false);
        AddRenderer(TrafficCar);
        Traffic.TrafficPrefabs.Add(TrafficCar);

        var Vehicles = Add<VehicleManager>("VehicleManager");
        // The car is index 0 with two sirens and the bike index 1 with none, so VehicleManager's
        // default ActiveVehicleIndex of 0 starts on the car.
        Vehicles.Vehicles.Add(BuildVehicle("Car", 2));
        Vehicles.Vehicles.Add(BuildVehicle("Bike", 0));

        var Fuel = Add<FuelManager>("FuelManager");
        // Fuel starts below MinFuel, so FuelManager.SetMinFuel raises it from 10 to 25.
        Fuel.Fuel = 10f;
        Fuel.MinFuel = 25f;
        Add<AccelerometerManager>("AccelerometerManager");

        var Unfreeze = Add<UnfreezeManager>("UnfreezeManager");
        Unfreeze.PlayerLayer = 1 << PlayerLayer;
        // Three props at the same point, (3, 0.5, 30), each with rigidbody, renderer, collider and
        // UnfreezeOnCollision; PopulateList is called only after all three exist under the
        // manager.
        foreach (string Name in new[] { "Crate", "Barrel", "Cone" })
        {
            GameObject Prop = NewAt(Name, Unfreeze.gameObject, 3f, 0.5f, 30f);
            Prop.AddComponent<Rigidbody>();
            AddRenderer(Prop);
            Prop.AddComponent<Collider>();
            Prop.AddComponent<UnfreezeOnCollision>();
        }
        Unfreeze.PopulateList();

        var Rotating = Add<RotationAnimations>("Windmill");
        Rotating.RotatingObjects.Add(New("Windmill Blades", Rotating.gameObject).transform);
        Add<KeepUpright>("Road Sign");
        var River = Add<TextureAnimator>("River");
        River.Speed = new Vector2(0.5f, 0f);
        AddRenderer(River.gameObject);
        var Waterfall = Add<TextureAnimatorCascade>("Waterfall");
        Waterfall.Speed = new Vector2(0.5f, 0f);
        Waterfall.frameSkip = 3;
        AddRenderer(Waterfall.gameObject);
        var Lake = Add<TextureAnimatorLac>("Lake");
        Lake.Speed = new Vector2(1f, 2f);
        Lake.Amplitude = new Vector2(0.1f, 0.05f);
        AddRenderer(Lake.gameObject);

        var Game = Add<GameManager>("GameManager");
        Game.MainAudioMixer = new UnityEngine.Audio.AudioMixer { name = "Main Mixer" };
        Game.ButtonControlsContainer = ButtonControls;
        Game.TiltControlsContainer = TiltControls;
        Game.NGUIUIRoot = Root;
        Game.NGUIUICamera = UICamera;
        Game.RightHandedObjects.Add(New("Right Handed Buttons", UI));
        Game.LeftHandedObjects.Add(New("Left Handed Buttons", UI));
        Game.HandedModeLabel = HandedLabel;
        Game.BikeSelectFlash = Flash;
        Game.MapObjects = Maps;
        Game.SpawnPositions = Spawns;
        Game.ActiveTerrain = Terrain;
        Game.ControllerInputToggleObjects.AddRange(new[] { ButtonControls, TiltControls, PauseButton });
    }

    /// <summary>
    /// A hidden vehicle on the player's layer, with a car's or a bike's controller and its camera
    /// points as children.
    /// </summary>
    private static VehicleData BuildVehicle(string Name, int SirenCount)
    {
        // Built hidden, so VehicleManager counts no distance for it until it is shown. The
        // container stays at the origin, so the camera points' world positions are also their
        // offsets from it.
        GameObject Container = New(Name, null, false);
        Container.layer = PlayerLayer;
        // One rigidbody serves both the VehicleData and the controller, so resets and
        // VehicleManager's velocity reads act on the same body.
        var Data = new VehicleData { Container = Container, SelfRigidbody = Container.AddComponent<Rigidbody>() };
        Container.AddComponent<Collider>();
        if (Name == "Car")
        {
            Data.CarScript = Container.AddComponent<CarController>();
            Data.CarScript.SelfRigidbody = Data.SelfRigidbody;
        }
        else
        {
            Data.BikeScript = Container.AddComponent<BikeController>();
            Data.BikeScript.SelfBikeAnimation = Container.AddComponent<BikeAnimation>();
            Data.BikeScript.SelfBikeAnimation.BikeRigidbody = Data.SelfRigidbody;
        }
        Data.Camera1stPersonTransform = NewAt(Name + " Camera 1st", Container, 0f, 1.2f, 0.3f).transform;
        Data.Camera3rdPersonTransform = NewAt(Name + " Camera 3rd", Container, 0f, 1f, 0f).transform;
        for (int i = 0; i < SirenCount; i++)
        {
            // Sirens start hidden until VehicleManager.NextSiren turns one on.
            Data.Sirens.Add(New(Name + " Siren " + i, Container, false));
        }
        return Data;
    }
}
