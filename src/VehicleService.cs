using System;
using System.Collections;
using System.Collections.Generic;
using TellaDor.Vehicles;

namespace VehicleDynamics
{
    /// <summary>
    /// The vehicles whose dynamics are ready. The first to join is the main one; when it joins the
    /// ready subscribers are called.
    /// </summary>
    public class VehicleService : IVehicleService
    {
        private readonly List<IUserVehicle> vehicles = new List<IUserVehicle>();
        private Action onVehicleReady;

        public IUserVehicle MainVehicle { get; private set; }

        public void SubscribeVehicleReady(Action onReady)
        {
            onVehicleReady += onReady;
        }

        public void AddVehicle(IUserVehicle vehicle)
        {
            vehicles.Add(vehicle);
            if (MainVehicle == null)
            {
                MainVehicle = vehicle;
                onVehicleReady?.Invoke();
            }
        }

        public IEnumerator<IUserVehicle> GetEnumerator() => vehicles.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
