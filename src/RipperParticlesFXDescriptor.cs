using UnityEngine;

/// <summary>
/// The ripper's particle systems and the ranges that place the stones emitter.
/// </summary>
public class RipperParticlesFXDescriptor : MonoBehaviour
{
    public ParticleSystem stones;
    public ParticleSystem stonesSmoke;
    public ParticleSystem ambiental;

    public Transform referenceObject;
    public float minRelativeHeight;
    public float maxRelativeHeight;
    public float minShapePositionY;
    public float maxShapePositionY;

    public float reversePositionZ;
}
