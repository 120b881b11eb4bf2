/*
 * Lists the six Simucube effect kinds, and holds one serializable tunable bar per effect, with its
 * default, bounds, and UI and keyboard step sizes.
 */
using System;

public enum EnumSimucubeEffect
{
    force,
    spring,
    damper,
    friction,
    inertia,
    sine
}

[Serializable]
public class EffectEntry
{
    public string name;
    public EnumSimucubeEffect effectType;
    public float barValue;
    public float barDefaultValue;
    public float barMaxValue;
    public float barMinValue;
    public float uiIncreaseDecreaseStep;
    public float keyboardIncreaseDecreaseStep;
}
