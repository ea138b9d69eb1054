/*
 * Reports the object as in water while its world height is below WaterHeight, as at y = -0.5 with
 * WaterHeight 0.
 */
using UnityEngine;

namespace Scripts.VehicleScripts
{
    public class WaterDetectionHandler : MonoBehaviour
    {
        public float WaterHeight;

        public bool IsInWater
        {
            get { return transform.position.y < WaterHeight; }
        }
    }
}
