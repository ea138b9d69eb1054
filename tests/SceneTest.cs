using System;
using System.IO;
using Scripts.VehicleScripts;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on the scene that the example builds, with no saved data, after its first frame.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        SceneBuilder.Build();
        EngineLoop.RunFrame();
    }

    protected static GameManager Game { get { return GameManager.Instance; } }
    protected static CameraManager Cam { get { return CameraManager.Instance; } }
    protected static VehicleData Car { get { return VehicleManager.Instance.GetActiveVehicle(); } }
    protected static Transform Target { get { return Car.Camera3rdPersonTransform; } }

    protected static void Frames(int Count)
    {
        EngineLoop.RunFrames(Count);
    }

    protected static void Press(KeyCode Key)
    {
        Input.KeysDown.Add(Key);
        EngineLoop.RunFrame();
    }

    protected static bool Shown(ScreenManager.ScreenType Type)
    {
        return ScreenManager.Instance.Screens[(int)Type].activeSelf;
    }

    /// <summary>
    /// Map 0, into the level, and the control choice answered.
    /// </summary>
    protected static void EnterLevel()
    {
        Game.SetMap(0);
        Game.EnterGame();
        Frames(100);
        Game.SetControlMethod(GameManager.ControlMethods.Joystick);
    }

    protected static void Near(Vector3 Expected, Vector3 Actual)
    {
        Assert.True(Vector3.Distance(Expected, Actual) < 0.01f, "expected " + Expected + ", got " + Actual);
    }

    protected static string Printed(Action Run)
    {
        TextWriter Old = Console.Out;
        var Output = new StringWriter();
        Console.SetOut(Output);
        try
        {
            Run();
        }
        finally
        {
            Console.SetOut(Old);
        }
        return Output.ToString();
    }
}
