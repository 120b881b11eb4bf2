/*
 * A registry of vehicles: enumerable, with a main vehicle, a ready callback and an add method.
 */
using System;
using System.Collections.Generic;
using TellaDor.Vehicles;

namespace VehicleDynamics
{
    public interface IVehicleService : IEnumerable<IUserVehicle>
    {
        IUserVehicle MainVehicle { get; }

        void SubscribeVehicleReady(Action onReady);

        void AddVehicle(IUserVehicle vehicle);
    }
}
