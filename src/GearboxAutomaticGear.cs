/*
 * The two automatic gear positions; D is 0, the default.
 */
namespace VehicleDynamics
{
    public enum GearboxAutomaticGear
    {
        D,
        R
    }
}
