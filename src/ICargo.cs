/*
 * A read-only view of a load: payload, change event and fill level.
 */
namespace VehicleDynamics
{
    public interface ICargo
    {
        float Payload { get; }

        event System.Action OnLoadChanged;

        float FillLevel();
    }
}
