/*
 * Reads a JSON file of wheel force-feedback settings into SimucubeFileSettings and copies every
 * field onto a JALTALOR_VPWheelDeviceInput. LoadFromJSON reads the whole file synchronously and
 * parses it with Unity's JsonUtility. It then assigns the fields one by one in declaration order,
 * so after a successful call the device input holds the parsed values.
 */
using System.IO;
using UnityEngine;
using VehiclePhysics;

/// <summary>
/// Utility class for loading settings from JSON
/// </summary>
public static class SimucubeFileSettingsUtils
{
    /// <summary>
    /// JsonUtility matches JSON keys to these public fields by exact, case-sensitive name. Renaming
    /// a field stops the old key from being read, and keys absent from the file leave their field
    /// at 0 or false.
    /// </summary>
    [System.Serializable]
    public class SimucubeFileSettings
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

        /// <summary>
        /// Rumble group: one enable flag followed by intensity, frequency, speed and suspension
        /// values, copied as is.
        /// </summary>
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

        /// <summary>
        /// Stall group: an enable flag plus three float parameters, passed through unchanged.
        /// </summary>
        public bool stallRumbleEffect;
        public float stallMaxIntensity;
        public float stallIntensityRpmRatio;
        public float stallFrequencyRpmRatio;

        public bool enableTestEffects;

        /// <summary>
        /// Each test effect has an enable flag followed by integer summand/factor pairs, except the
        /// sine frequency pair, which is float. The six effects match the EnumSimucubeEffect kinds
        /// by name: force, spring, damper, friction, inertia, sine.
        /// </summary>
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

	/// <summary>
	/// Load settings from JSON and apply to wheel device input
	/// </summary>
    public static void LoadFromJSON(string fileName, JALTALOR_VPWheelDeviceInput vpWheelDeviceInput)
    {
        // The directory taken from fileName goes to WriteTempFileUtils.CreateDirectory before the
        // read.
        string directoryName = WriteTempFileUtils.ExtractDirectory(fileName);
        WriteTempFileUtils.CreateDirectory(directoryName);
        // File.ReadAllText throws when the file is missing or unreadable. The exception reaches
        // the caller before any device field is assigned, so a failed read leaves
        // vpWheelDeviceInput unchanged.
        string configInJSON = File.ReadAllText(fileName);

        // Malformed JSON makes JsonUtility throw here, also before any assignment. Missing keys
        // parse as defaults and are still copied below: a file without "enableRumble" switches
        // rumble off on the device.
        SimucubeFileSettings settings = JsonUtility.FromJson<SimucubeFileSettings>(configInJSON);
        // Each assignment overwrites the device field unconditionally with no range checks, so a
        // value such as -1 for forceIntensity is applied as is. A new setting needs both a field
        // in SimucubeFileSettings and a matching line here.
        vpWheelDeviceInput.configuredWheelRange = settings.configuredWheelRange;
        vpWheelDeviceInput.logicalTireWidth = settings.logicalTireWidth;
        vpWheelDeviceInput.forceIntensity = settings.forceIntensity;
        vpWheelDeviceInput.weightIntensity = settings.weightIntensity;
        vpWheelDeviceInput.nonLinearBias = settings.nonLinearBias;
        vpWheelDeviceInput.reverseMultiplier = settings.reverseMultiplier;
        vpWheelDeviceInput.frictionIntensity = settings.frictionIntensity;
        vpWheelDeviceInput.damperEffect = settings.damperEffect;
        vpWheelDeviceInput.frictionEffect = settings.frictionEffect;
        vpWheelDeviceInput.frictionMaxSpeed = settings.frictionMaxSpeed;
        vpWheelDeviceInput.enableRumble = settings.enableRumble;
        vpWheelDeviceInput.rumbleIdleIntensity = settings.rumbleIdleIntensity;
        vpWheelDeviceInput.rumbleMinIntensity = settings.rumbleMinIntensity;
        vpWheelDeviceInput.rumbleMaxIntensity = settings.rumbleMaxIntensity;
        vpWheelDeviceInput.rumbleMinFrequency = settings.rumbleMinFrequency;
        vpWheelDeviceInput.rumbleMaxFrequency = settings.rumbleMaxFrequency;
        vpWheelDeviceInput.rumbleMaxVehicleSpeed = settings.rumbleMaxVehicleSpeed;
        vpWheelDeviceInput.rumbleSuspensionGain = settings.rumbleSuspensionGain;
        vpWheelDeviceInput.rumbleSuspensionCutSpeed = settings.rumbleSuspensionCutSpeed;
        vpWheelDeviceInput.rumbleSuspensionMaxSpeed = settings.rumbleSuspensionMaxSpeed;
        vpWheelDeviceInput.stallRumbleEffect = settings.stallRumbleEffect;
        vpWheelDeviceInput.stallMaxIntensity = settings.stallMaxIntensity;
        vpWheelDeviceInput.stallIntensityRpmRatio = settings.stallIntensityRpmRatio;
        vpWheelDeviceInput.stallFrequencyRpmRatio = settings.stallFrequencyRpmRatio;
        // The master flag for test effects is copied together with every per-effect flag and
        // value, so disabled effects still receive their numbers.
        vpWheelDeviceInput.enableTestEffects = settings.enableTestEffects;
        vpWheelDeviceInput.enableForce = settings.enableForce;
        vpWheelDeviceInput.force = settings.force;
        vpWheelDeviceInput.enableSpring = settings.enableSpring;
        vpWheelDeviceInput.springSlopeSummand = settings.springSlopeSummand;
        vpWheelDeviceInput.springSlopeFactor = settings.springSlopeFactor;
        vpWheelDeviceInput.springSaturationSummand = settings.springSaturationSummand;
        vpWheelDeviceInput.springSaturationFactor = settings.springSaturationFactor;
        vpWheelDeviceInput.enableDamper = settings.enableDamper;
        vpWheelDeviceInput.damperCoefficientSummand = settings.damperCoefficientSummand;
        vpWheelDeviceInput.damperCoefficientFactor = settings.damperCoefficientFactor;
        vpWheelDeviceInput.enableFriction = settings.enableFriction;
        vpWheelDeviceInput.frictionCoefficientSummand = settings.frictionCoefficientSummand;
        vpWheelDeviceInput.frictionCoefficientFactor = settings.frictionCoefficientFactor;
        vpWheelDeviceInput.enableInertia = settings.enableInertia;
        vpWheelDeviceInput.inertiaCoefficientSummand = settings.inertiaCoefficientSummand;
        vpWheelDeviceInput.inertiaCoefficientFactor = settings.inertiaCoefficientFactor;
        vpWheelDeviceInput.enableSine = settings.enableSine;
        vpWheelDeviceInput.sineMagnitudeSummand = settings.sineMagnitudeSummand;
        vpWheelDeviceInput.sineMagnitudeFactor = settings.sineMagnitudeFactor;
        vpWheelDeviceInput.sineFrequencySummand = settings.sineFrequencySummand;
        vpWheelDeviceInput.sineFrequencyFactor = settings.sineFrequencyFactor;
    }
}
