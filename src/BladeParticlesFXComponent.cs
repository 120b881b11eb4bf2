using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;

/// <summary>
/// Plays dust and stone particles while a Bucket-tagged object touches terrain and speed is above
/// 0.1 km/h. It reshapes the emitter to follow the blade's height, tilt, side slope and travel
/// direction.
/// </summary>
public class BladeParticlesFXComponent : BaseVehicleComponent
{
    //La condición para activar las partículas son que dos o más esquinas del objeto estén en contacto con el suelo, el
    //objeto tenga el tag Bucket y que la velocidad del vehículo sea distina de cero
    [SerializeField] private AGXCollisionWithTerrain collisionWithTerrain;

    [SerializeField] private VehicleDynamics.Sensor.SensorControllerComponent sensorControllerComponent;


    [SerializeField] private BladeParticlesFXDescriptor descriptor;

    private bool IsPlayingParticles;

    //Forward settings
    private float maxScaleX;
    private float forwardScaleY;
    private float forwardPositionZ;

    //Ambas formas de las partículas deben ser las mismas
    //Recordar que el shape y el shapePosition se tienen que inicializar antes de que los gameObjects se desactiven tras Awake
    private ParticleSystem.ShapeModule stonesShape;
    private Vector3 stonesShapePosition;
    private Transform descriptorTransform;
    private IGearbox gearBox;
    
    //Bandera para comprobar que todos los objetos de la escena fueron inicializados
    private bool init = false;


    public override void Init()
    {
        // ShapeModule writes go straight to the particle system. Baseline scale and position are
        // read here, once, as the forward reference values.
        stonesShape = descriptor.stones.shape;
        stonesShapePosition = stonesShape.position;
        maxScaleX = stonesShape.scale.x;
        descriptorTransform = descriptor.transform;
        forwardPositionZ = stonesShape.position.z;
        forwardScaleY = stonesShape.scale.y;

        //Marcar como escena lista para ser consultada
        init = true;
    }

    //Inyectar dependencias lo más pronto posible
    public override void InjectDependencies(IContainer container)
    {
        gearBox = container.GetVehicleComponent<IGearbox>();
    }

    public override void OnUpdate()
    {
        //Si el escenario no está listo detener método
        if (!init) return;

        // Both the tag and the contact flag are needed. The small speed threshold keeps effects
        // off while the vehicle stands still.
        bool conditionToPlay = collisionWithTerrain.ListHasTag("Bucket") && collisionWithTerrain.inContact;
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

    private void PlayParticles()
    {
        AdjustStonesParticlesShape();
        
        // Play only when not already emitting. Calling Play every frame would restart the system.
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

    //Ajusta la forma de las partículas de la hoja de la retro excavadora según la posición de la hoja
    private void AdjustStonesParticlesShape()
    {
        //Ajuste de altura
        float normalizedTilt = Mathf.Abs(descriptorTransform.right.y);
        // InverseLerp clamps to 0..1. For example, with range 0..1 and a height of 0.5, the ratio
        // is 0.5, which with minShapeY 0 and maxShapeY 2 gives Y = 1.
        float relativeHeight = descriptorTransform.position.y - descriptor.groundLevelReference.position.y;
        float heightRatio = Mathf.InverseLerp(descriptor.minRelativeHeight, descriptor.maxRelativeHeight, relativeHeight);
        float shapePositionY = Mathf.Lerp(descriptor.minShapeY, descriptor.maxShapeY, heightRatio);
        // normalizedTilt is between 0 (level) and 1 (fully rolled), so at most tiltHeightFactor is
        // added.
        shapePositionY += normalizedTilt * descriptor.tiltHeightFactor;

        //Ajuste hacia delante y hacia atras
        bool forward = gearBox.GetAutomaticMode() == GearboxAutomaticGear.D;

        //Ajuste de posición del shape
        float shapePositionZ = forward ? forwardPositionZ : descriptor.reversePositionZ;
        float shapeScaleY = forward ? forwardScaleY : descriptor.reverseScaleY;

        ////Ajuste de esquinas de la horma
        float leftCornerHeight = descriptor.leftCornerTransform.position.y;
        float rightCornerHeight = descriptor.rightCornerTransform.position.y;
        float cornerHeightDiff = leftCornerHeight - rightCornerHeight;
        // The difference is 0 when the corners are level and 1 at maxCornerHeightDifference or
        // more.
        float normalizedCornerHeightDiff = Mathf.InverseLerp(0, descriptor.maxCornerHeightDifference, Mathf.Abs(cornerHeightDiff));

        float scaleReduction = Mathf.Lerp(descriptor.maxScaleReduction, descriptor.minScaleReduction, normalizedCornerHeightDiff);
        // A larger corner difference narrows the emitter toward minScaleX. For example, diff 0.5
        // with a reduction of 0.5 lerps 25% of the way.
        float shapeScaleX = Mathf.Lerp(maxScaleX, descriptor.minScaleX, normalizedCornerHeightDiff * scaleReduction);
        float maxOffsetX = Mathf.Lerp(descriptor.maxOffsetX, descriptor.minOffsetX, normalizedCornerHeightDiff);
        // The sign moves the emitter toward the higher-side corner value. The clamp keeps the
        // offset within ±maxOffsetX.
        float shapeOffsetX = Mathf.Clamp(Mathf.Sign(cornerHeightDiff) * normalizedCornerHeightDiff * maxOffsetX, -maxOffsetX, maxOffsetX);

        stonesShape.position = new Vector3(shapeOffsetX, shapePositionY, shapePositionZ);
        stonesShape.scale = new Vector3(shapeScaleX, shapeScaleY, stonesShape.scale.z);
    }
}
