using UnityEngine;

public class FuelManager : MonoBehaviour
{
    public static FuelManager Instance;
    public float Fuel;
    public float MinFuel;

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
    }

    /// <summary>
    /// Raises the fuel to MinFuel; more fuel is left as it is.
    /// </summary>
    public void SetMinFuel()
    {
        if (Fuel < MinFuel)
        {
            Fuel = MinFuel;
        }
    }
}
