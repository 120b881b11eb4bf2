/*
 * Reads the position that a vehicle's automatic gearbox is set to.
 */
namespace VehicleDynamics
{
    public interface IGearbox
    {
        GearboxAutomaticGear GetAutomaticMode();
    }
}
