using UnityEngine;

namespace Scripts.VehicleScripts
{
    public class CarController : MonoBehaviour
    {
        public Rigidbody SelfRigidbody;

        /// <summary>
        /// Puts the car upright, keeping its heading, and at rest.
        /// </summary>
        public void ResetVehicle()
        {
            transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
            SelfRigidbody.velocity = Vector3.zero;
            SelfRigidbody.angularVelocity = Vector3.zero;
        }
    }
}
