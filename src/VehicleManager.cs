using System.Collections.Generic;
using UnityEngine;
using Scripts.VehicleScripts;

/// <summary>
/// Singleton for the player's vehicles: the active one, its sirens, the drive distance and the
/// velocities of the last frame.
/// </summary>
public class VehicleManager : MonoBehaviour
{
    public static VehicleManager Instance;
    public List<VehicleData> Vehicles = new List<VehicleData>();
    public int ActiveVehicleIndex;
    public float TotalDriveDistance { get; set; }
    public float TotalDriveDistanceSession { get; set; }
    private int ActiveSirenIndex = -1;
    private Vector3 LastPosition;
    private bool WasShown;
    private Vector3 LastVelocity;
    private Vector3 LastAngularVelocity;

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
        TotalDriveDistance = PlayerPrefs.GetFloat("TotalDriveDistance");
    }

    public VehicleData GetActiveVehicle()
    {
        return Vehicles[ActiveVehicleIndex];
    }

    /// <summary>
    /// Turns on the active vehicle's next siren and the others off; after the last one, all are off.
    /// </summary>
    public void NextSiren()
    {
        List<GameObject> Sirens = GetActiveVehicle().Sirens;
        ActiveSirenIndex = ActiveSirenIndex + 1 >= Sirens.Count ? -1 : ActiveSirenIndex + 1;
        for (int i = 0; i < Sirens.Count; i++)
        {
            Sirens[i].SetActive(i == ActiveSirenIndex);
        }
    }

    /// <summary>
    /// Gives back the velocities of the frame before a hit, so a prop does not stop the player.
    /// </summary>
    public void RestoreLastPlayerVelocities()
    {
        GetActiveVehicle().SelfRigidbody.velocity = LastVelocity;
        GetActiveVehicle().SelfRigidbody.angularVelocity = LastAngularVelocity;
    }

    public void SaveDriveDistance()
    {
        PlayerPrefs.SetFloat("TotalDriveDistance", TotalDriveDistance);
    }

    public void FlipVehicle()
    {
        VehicleData ActiveVeh = GetActiveVehicle();
        if (ActiveVeh.CarScript != null)
        {
            ActiveVeh.CarScript.ResetVehicle();
        }
        else if (ActiveVeh.BikeScript != null)
        {
            ActiveVeh.BikeScript.SelfBikeAnimation.Respawn();
        }
    }

    private void Update()
    {
        Rigidbody ActiveBody = GetActiveVehicle().SelfRigidbody;
        bool IsShown = GetActiveVehicle().Container.activeInHierarchy;
        // Distance counts only between two frames in which the vehicle was shown, in miles.
        if (IsShown && WasShown)
        {
            float Miles = Vector3.Distance(ActiveBody.position, LastPosition) / 1609.344f;
            TotalDriveDistance += Miles;
            TotalDriveDistanceSession += Miles;
        }
        WasShown = IsShown;
        LastPosition = ActiveBody.position;
        LastVelocity = ActiveBody.velocity;
        LastAngularVelocity = ActiveBody.angularVelocity;
    }
}
