using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Holds the retarder's torques. It has settings once a max torque is given.
    /// </summary>
    public class Retarder : MonoBehaviour, IRetarder
    {
        public bool HasSettings => MaxTorque > 0;
        public float MaxTorque { get; set; }
        public float PeakTorque { get; set; }
    }
}
