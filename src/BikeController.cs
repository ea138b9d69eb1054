/*
 * Holds the bike's BikeAnimation, which VehicleManager.FlipVehicle calls to respawn the bike.
 */
using UnityEngine;

namespace Scripts.VehicleScripts
{
    public class BikeController : MonoBehaviour
    {
        public BikeAnimation SelfBikeAnimation;
    }
}
