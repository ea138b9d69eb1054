using UnityEngine;

public class AccelerometerManager : MonoBehaviour
{
    public static AccelerometerManager Instance;
    /// <summary>
    /// The device's forward tilt, in degrees, that tilt steering takes as neutral.
    /// </summary>
    public float CalibrationAngle { get; set; }

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
    }

    public void SetCalibrationAngle()
    {
        CalibrationAngle = Mathf.Atan2(Input.acceleration.z, -Input.acceleration.y) * Mathf.Rad2Deg;
    }
}
