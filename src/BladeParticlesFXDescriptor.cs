/*
 * Plain data with no methods: it holds the blade's three particle systems and the height, tilt,
 * reverse and corner limits. It is filled from outside, as Scene does, and anything left unset
 * stays null or 0.
 */
using UnityEngine;

/// <summary>
/// The blade's particle systems and the ranges that shape the stones emitter.
/// </summary>
public class BladeParticlesFXDescriptor : MonoBehaviour
{
    public ParticleSystem stones;
    public ParticleSystem stonesSmoke;
    public ParticleSystem ambiental;

    public Transform groundLevelReference;
    public float minRelativeHeight;
    public float maxRelativeHeight;
    public float minShapeY;
    public float maxShapeY;
    public float tiltHeightFactor;

    public float reversePositionZ;
    public float reverseScaleY;

    public Transform leftCornerTransform;
    public Transform rightCornerTransform;
    public float maxCornerHeightDifference;
    public float minScaleReduction;
    public float maxScaleReduction;
    public float minScaleX;
    public float minOffsetX;
    public float maxOffsetX;
}
