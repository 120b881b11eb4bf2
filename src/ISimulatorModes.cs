/*
 * Asks whether the simulator runs in instructor mode.
 */
namespace TellaDor.SimulatorModes
{
    public interface ISimulatorModes
    {
        bool IsInstructorMode();
    }
}
