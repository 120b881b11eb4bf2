using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;

/// <summary>
/// Like the blade effect, but it needs the Ripper tag and only moves the emitter's height and
/// front/back position.
/// </summary>
public class RipperParticlesFXComponent : BaseVehicleComponent
{
    //La condición para activar las partículas son que dos o más esquinas del objeto estén en contacto con el suelo, el
    //objeto tenga el tag Ripper y que la velocidad del vehículo sea distina de cero
    [SerializeField] private AGXCollisionWithTerrain collisionWithTerrain;

    [SerializeField] private VehicleDynamics.Sensor.SensorControllerComponent sensorControllerComponent;

    [SerializeField] private RipperParticlesFXDescriptor descriptor;

    /// <summary>
    /// Serialized so the current height can be watched in the inspector. It is overwritten every
    /// adjustment.
    /// </summary>
    [SerializeField] private float relativeHeight;

    private bool IsPlayingParticles;

    //Ambas formas de las partículas deben ser las mismas
    //Recordar que el shape y el shapePosition se tienen que inicializar antes de que los gameObjects se desactiven tras OnEnable
    private ParticleSystem.ShapeModule stonesShape;
    private Vector3 stonesShapePosition;
    private Transform descriptorTransform;
    private float forwardPositionZ;
    private IGearbox gearBox;

    //Bandera para comprobar que todos los objetos de la escena fueron inicializados
    private bool init = false;

    //Inyectar dependencias lo más pronto posible
    public override void InjectDependencies(IContainer container)
    {
        gearBox = container.GetVehicleComponent<IGearbox>();
    }

    public override void Init()
    {
        stonesShape = descriptor.stones.shape;
        stonesShapePosition = stonesShape.position;
        descriptorTransform = descriptor.transform;
        // The authored Z position is the forward placement. Reverse uses the descriptor value.
        forwardPositionZ = stonesShapePosition.z;

        //Marcar como escena lista para ser consultada
        init = true;
    }

    public override void OnUpdate()
    {
        //Si el escenario no está listo detener método
        if (!init) return;

        bool conditionToPlay = collisionWithTerrain.ListHasTag("Ripper") && collisionWithTerrain.inContact;
        // The speed threshold keeps particles off while standing still, even with the ripper in
        // the ground.
        IsPlayingParticles = conditionToPlay && sensorControllerComponent.SpeedInKmPerHour > 0.1f;
        if (IsPlayingParticles)
        {
            PlayParticles();
        }
        else
        {
            StopParticles();
        }
    }

    //Activar partículas
    private void PlayParticles()
    {
        AdjustStonesParticlesShape();

        // The isEmitting check avoids restarting a system already playing.
        if (descriptor.stones && !descriptor.stones.isEmitting)
        {
            descriptor.stones.Play();
        }
        
        if (descriptor.stonesSmoke && !descriptor.stonesSmoke.isEmitting)
        {
            descriptor.stonesSmoke.Play();
        }

        if (descriptor.ambiental && !descriptor.ambiental.isEmitting)
        {
            descriptor.ambiental.Play();
        }
    }

    //Ajustar la forma de las partículas de la varilla de la retro conforme a la posisión de la parte final de la varilla
    private void AdjustStonesParticlesShape()
    {
        relativeHeight = descriptorTransform.position.y - descriptor.referenceObject.position.y;
        // InverseLerp clamps, so heights outside the range pin Y to the min or max shape position.
        float heightRatio = Mathf.InverseLerp(descriptor.minRelativeHeight, descriptor.maxRelativeHeight, relativeHeight);

        float shapePositionY = Mathf.Lerp(descriptor.minShapePositionY, descriptor.maxShapePositionY, heightRatio);
        float shapePositionZ = gearBox.GetAutomaticMode() == GearboxAutomaticGear.D ? forwardPositionZ : descriptor.reversePositionZ;

        // X stays at its authored value, and the shape scale is never changed here.
        stonesShape.position = new Vector3(stonesShapePosition.x, shapePositionY, shapePositionZ);
    }

    //Detener partículas apagándolas y limpiando las partículas emitidas
    private void StopParticles()
    {
        if (descriptor.stones && descriptor.stones.isEmitting)
        {
            descriptor.stones.Stop();
        }

        if (descriptor.stonesSmoke && descriptor.stonesSmoke.isEmitting)
        {
            descriptor.stonesSmoke.Stop();
        }

        if (descriptor.ambiental && descriptor.ambiental.isEmitting)
        {
            descriptor.ambiental.Stop();
        }
    }
}
