/*
 * Start collects every BaseVehicleComponent on this object and its children and passes the
 * controller to each InjectDependencies. It then calls each Init and finally registers with the
 * injected vehicle service. Every injection finishes before any Init, so an Init can use whatever
 * was injected. Update calls OnUpdate on each collected component. GetVehicleComponent searches
 * only that collected array, which is null until Start.
 */
using System.Linq;
using TellaDor.Vehicles;
using UnityEngine;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// The vehicle's dynamics: injects, inits and updates the components under it, then joins the
    /// vehicle service.
    /// </summary>
    public class VehicleDynamicsController : MonoBehaviour, IContainer, IUserVehicle
    {
        [Inject] private IVehicleService vehicleService;

        private BaseVehicleComponent[] components;

        public VehicleDynamicsController Dynamics => this;

        public VehicleBase VehicleBase => GetComponent<VehicleBase>();

        public T GetVehicleComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unlike GetVehicleComponent, this searches every component under the object, not only
        /// vehicle components.
        /// </summary>
        public T GetInteriorComponent<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        private void Start()
        {
            components = GetComponentsInChildren<BaseVehicleComponent>();
            foreach (BaseVehicleComponent component in components)
            {
                component.InjectDependencies(this);
            }
            foreach (BaseVehicleComponent component in components)
            {
                component.Init();
            }
            vehicleService.AddVehicle(this);
        }

        private void Update()
        {
            foreach (BaseVehicleComponent component in components)
            {
                component.OnUpdate();
            }
        }
    }
}
