namespace TellaDor.SimulatorModes
{
    /// <summary>
    /// Holds whether the simulator runs in instructor mode.
    /// </summary>
    public class SimulatorMode : ISimulatorModes
    {
        public bool instructorMode;

        public bool IsInstructorMode()
        {
            return instructorMode;
        }
    }
}
