/*
 * Singleton whose ResetPosition puts the Stick back at its parent's origin.
 */
using UnityEngine;

public class Joystick_NGUI : MonoBehaviour
{
    public static Joystick_NGUI Instance;
    public Transform Stick;

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
    }

    public void ResetPosition()
    {
        Stick.localPosition = Vector3.zero;
    }
}
