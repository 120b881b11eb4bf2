/*
 * A vehicle held by the vehicle service, reached through its dynamics controller.
 */
using VehicleDynamics.ComponentBasedModel;

namespace TellaDor.Vehicles
{
    public interface IUserVehicle
    {
        VehicleDynamicsController Dynamics { get; }
    }
}
