// Plain stand-in of the third-party vehicle physics package: only the members the project calls.
// No physics is simulated and no wheel device is driven.
using UnityEngine;

namespace VehiclePhysics
{
    public class VehicleBase : MonoBehaviour
    {
        // The multiplier applied to every wheel's tyre friction.
        public float tireFrictionMultiplier = 1;

        public void OnEnable()
        {
            foreach (VehicleBehaviour behaviour in GetComponentsInChildren<VehicleBehaviour>())
            {
                behaviour.vehicle = this;
                behaviour.OnEnableVehicle();
            }
        }
    }

    public class VehicleBehaviour : MonoBehaviour
    {
        public VehicleBase vehicle;

        public virtual void OnEnableVehicle()
        {
        }
    }

    public class VPVehicleController : VehicleBase
    {
        public Engine engine = new Engine();

        public class Engine
        {
            public float idleRpmTorque;
            public float peakRpmTorque;
            public float peakRpm;
            public float maxRpm;
        }
    }

    public static class VPTireFrictionMultiplier
    {
        public static void SetFrictionMultiplierInAllWheels(VehicleBase vehicle, float multiplier)
        {
            vehicle.tireFrictionMultiplier = multiplier;
        }
    }

    public class JALTALOR_VPWheelDeviceInput : MonoBehaviour
    {
        public float configuredWheelRange;
        public float logicalTireWidth;
        public float forceIntensity;
        public float weightIntensity;
        public float nonLinearBias;
        public float reverseMultiplier;
        public float frictionIntensity;
        public float damperEffect;
        public float frictionEffect;
        public float frictionMaxSpeed;

        public bool enableRumble;
        public float rumbleIdleIntensity;
        public float rumbleMinIntensity;
        public float rumbleMaxIntensity;
        public float rumbleMinFrequency;
        public float rumbleMaxFrequency;
        public float rumbleMaxVehicleSpeed;
        public float rumbleSuspensionGain;
        public float rumbleSuspensionCutSpeed;
        public float rumbleSuspensionMaxSpeed;

        public bool stallRumbleEffect;
        public float stallMaxIntensity;
        public float stallIntensityRpmRatio;
        public float stallFrequencyRpmRatio;

        public bool enableTestEffects;

        public bool enableForce;
        public int force;
        public bool enableSpring;
        public int springSlopeSummand;
        public int springSlopeFactor;
        public int springSaturationSummand;
        public int springSaturationFactor;
        public bool enableDamper;
        public int damperCoefficientSummand;
        public int damperCoefficientFactor;
        public bool enableFriction;
        public int frictionCoefficientSummand;
        public int frictionCoefficientFactor;
        public bool enableInertia;
        public int inertiaCoefficientSummand;
        public int inertiaCoefficientFactor;
        public bool enableSine;
        public int sineMagnitudeSummand;
        public int sineMagnitudeFactor;
        public float sineFrequencySummand;
        public float sineFrequencyFactor;
    }
}
