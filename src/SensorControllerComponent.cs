using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// Reads the vehicle's speed from its Rigidbody.
    /// </summary>
    public class SensorControllerComponent : BaseVehicleComponent
    {
        private Rigidbody body;

        public float SpeedInKmPerHour => body.velocity.magnitude * 3.6f;

        public override void Init()
        {
            body = GetComponentInParent<Rigidbody>();
        }
    }
}
