/*
 * A vehicle component whose GetAutomaticMode returns the public gear field, which defaults to D.
 */
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class Gearbox : BaseVehicleComponent, IGearbox
    {
        public GearboxAutomaticGear automaticMode = GearboxAutomaticGear.D;

        public GearboxAutomaticGear GetAutomaticMode()
        {
            return automaticMode;
        }
    }
}
