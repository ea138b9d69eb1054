using System.Collections.Generic;
using UnityEngine;

namespace Scripts.VehicleScripts
{
    /// <summary>
    /// One player vehicle: its root object, rigidbody, controller (a car's or a bike's, the other
    /// null), camera points and sirens.
    /// </summary>
    [System.Serializable]
    public class VehicleData
    {
        public GameObject Container;
        public Rigidbody SelfRigidbody;
        public CarController CarScript;
        public BikeController BikeScript;
        public Transform Camera1stPersonTransform;
        public Transform Camera3rdPersonTransform;
        public List<GameObject> Sirens = new List<GameObject>();
    }
}
