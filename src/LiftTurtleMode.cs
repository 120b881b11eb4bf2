/*
 * While input Action18 is held, replaces the engine's idle torque, peak torque, peak RPM and max
 * RPM with serialized turtle values, and restores the originals on release. Start captures the
 * originals before subscribing, so a press cannot arrive before there is something to restore.
 */
using UnityEngine;
using Zenject;

public class LiftTurtleMode : MonoBehaviour
{
    private float normalTorque;
    [SerializeField]private float turtleTorque;

    private float normalPeakTorque;
    [SerializeField] private float turtlePeakTorque;

    private float normalPeakRPM;
    [SerializeField] private float turtlePeakRPM;

    private float normalMaxRPM;
    [SerializeField] private float turtleMaxRPM;

    private VehiclePhysics.VPVehicleController m_vehicle;

    [Inject]
    private TellaDor.Services.IInputService inputService;

    void Start()
    {
        m_vehicle = GetComponent<VehiclePhysics.VPVehicleController>();
        normalTorque = m_vehicle.engine.idleRpmTorque;
        normalPeakTorque = m_vehicle.engine.peakRpmTorque;
        normalPeakRPM = m_vehicle.engine.peakRpm;
        normalMaxRPM = m_vehicle.engine.maxRpm;

        // Without an injected input service nothing subscribes, and the engine keeps its normal
        // values.
        if (ObjectUtil.IsNotNull(inputService))
        {
            inputService.SubscribeButtonPressed(TurtleActive, VPP_MappingManager.EnumAction.Action18);
            inputService.SubscribeButtonReleased(TurtleInactive, VPP_MappingManager.EnumAction.Action18);
        }
    }

    private void TurtleActive(InputEventData obj)
    {
        m_vehicle.engine.idleRpmTorque = turtleTorque;
        m_vehicle.engine.peakRpmTorque = turtlePeakTorque;
        m_vehicle.engine.peakRpm = turtlePeakRPM;
        m_vehicle.engine.maxRpm = turtleMaxRPM;
    }

    /// <summary>
    /// Writes back the values captured in Start, so engine changes made elsewhere after Start are
    /// overwritten on release.
    /// </summary>
    private void TurtleInactive(InputEventData obj)
    {
        m_vehicle.engine.idleRpmTorque = normalTorque;
        m_vehicle.engine.peakRpmTorque = normalPeakTorque;
        m_vehicle.engine.peakRpm = normalPeakRPM;
        m_vehicle.engine.maxRpm = normalMaxRPM;
    }

        /// <summary>
        /// Something outside this class has to call this to drop the button subscriptions; nothing
        /// here calls it on destroy.
        /// </summary>
        public void FinalizeInScene()
    {
        if (ObjectUtil.IsNotNull(inputService))
        {
            inputService.UnsubscribeButtonPressed(TurtleActive, VPP_MappingManager.EnumAction.Action18);
            inputService.UnsubscribeButtonReleased(TurtleInactive, VPP_MappingManager.EnumAction.Action18);
        }
    }
}
