using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton for input: the buttons the game asks for, the touch axes, and which kind of input is
/// in use.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager Instance;
    public bool IsControllerActive { get; set; }
    public Dictionary<string, float> Axes = new Dictionary<string, float>();

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
    }

    /// <summary>
    /// A controller button switches the UI to controller mode; a touch switches it back.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.JoystickButton3))
        {
            IsControllerActive = true;
            GameManager.Instance.SetControllerUIMode();
        }
        else if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            IsControllerActive = false;
            GameManager.Instance.SetTouchUIMode();
        }
    }

    /// <summary>
    /// Escape is also Android's back button.
    /// </summary>
    public bool GetBackscreenKey()
    {
        return Input.GetKeyDown(KeyCode.Escape);
    }

    public bool GetTopButton()
    {
        return Input.GetKeyDown(KeyCode.JoystickButton3);
    }

    public bool GetRightButton()
    {
        return Input.GetKeyDown(KeyCode.JoystickButton1);
    }

    public void SetAxis(string AxisName, float Value)
    {
        Axes[AxisName] = Value;
    }
}
