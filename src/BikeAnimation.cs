using UnityEngine;

namespace Scripts.VehicleScripts
{
    public class BikeAnimation : MonoBehaviour
    {
        public Rigidbody BikeRigidbody;

        /// <summary>
        /// Puts the bike upright, keeping its heading, and at rest.
        /// </summary>
        public void Respawn()
        {
            BikeRigidbody.transform.rotation = Quaternion.Euler(0f, BikeRigidbody.transform.eulerAngles.y, 0f);
            BikeRigidbody.velocity = Vector3.zero;
            BikeRigidbody.angularVelocity = Vector3.zero;
        }
    }
}
