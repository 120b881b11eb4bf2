using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// A part of the vehicle's dynamics. The vehicle's controller injects, inits and updates it.
    /// </summary>
    public class BaseVehicleComponent : MonoBehaviour
    {
        public virtual void InjectDependencies(IContainer container)
        {
        }

        public virtual void Init()
        {
        }

        public virtual void OnUpdate()
        {
        }
    }
}
