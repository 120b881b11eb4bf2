/*
 * Builds a small world of terrain, truck, dozer and forklift with their parts, sets their private
 * fields by reflection and drives them by hand. Every GameObject comes from Create, which records
 * it in objects. Start and Send walk that list in creation order, so the truck's Start runs before
 * the dozer's and the forklift's. The order of use is the constructor, then Start once, then any
 * mix of Send and Touch.
 */
using System.Reflection;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Sensor;
using VehiclePhysics;
using Zenject;

/// <summary>
/// Plays Unity's part: builds the objects a scene would hold, sets their serialized fields, injects
/// them and sends the engine's messages.
/// </summary>
public class Scene
{
    public readonly SimulatorMode modes = new SimulatorMode();
    /// <summary>
    /// Kept as the concrete class because ButtonChanged is not on IInputService.
    /// </summary>
    public readonly InputService input = new InputService();
    /// <summary>
    /// Filled by the fork controller handlers that the constructor wires, in the order they are
    /// raised.
    /// </summary>
    public readonly List<string> forkEvents = new List<string>();
    private readonly DiContainer container = new DiContainer();
    /// <summary>
    /// Every object made by Create, in creation order; this order decides which object gets each
    /// message first.
    /// </summary>
    private readonly List<GameObject> objects = new List<GameObject>();

    public readonly Collider terrain, blade, ripper, forks, pallet, floor, box;
    public readonly Rigidbody dozerBody;
    public readonly Gearbox gearbox;
    public readonly BladeParticlesFXDescriptor bladeFX;
    public readonly RipperParticlesFXDescriptor ripperFX;
    public readonly VPVehicleController truck, dozer, forklift;
    public readonly CargoManager cargo;
    public readonly Retarder retarder;
    public readonly JALTALOR_VPWheelDeviceInput wheel;

    public Scene()
    {
        // Bound before Start injects anything; a single VehicleService is shared by all three
        // vehicles.
        container.BindInstance<IVehicleService>(new VehicleService());
        container.BindInstance<ISimulatorModes>(modes);
        container.BindInstance<IInputService>(input);

        // A centre at y -1 and a height of 2 put the terrain's top face at y 0.
        terrain = AddCollider(Create("Terrain", null, 0, 0, 0), new Vector3(0, -1, 0), new Vector3(100, 2, 100));
        terrain.gameObject.AddComponent<AGXCollisionWithTerrain>();

        // The truck is the first vehicle to join, so it is the main one.
        truck = Vehicle(Create("Truck", null, 20, 0, 0));
        // capacity is a private float, so the value must be boxed as 20000f; an int would make
        // SetValue throw. With a payload of 10000 the fill level is 0.5.
        cargo = Set(truck.gameObject.AddComponent<CargoManager>(), "capacity", 20000f);
        cargo.Payload = 10000;
        retarder = truck.gameObject.AddComponent<Retarder>();
        // A max torque above 0 makes the retarder's HasSettings true.
        retarder.MaxTorque = 1000;
        retarder.PeakTorque = 2000;
        truck.gameObject.AddComponent<CargoAndRetarder>();
        wheel = truck.gameObject.AddComponent<JALTALOR_VPWheelDeviceInput>();

        dozer = Vehicle(Create("Dozer", null, 0, 0, 0));
        // The sensor finds this body in Init by searching upward from its own object, which is
        // this same dozer object.
        dozerBody = dozer.gameObject.AddComponent<Rigidbody>();
        gearbox = dozer.gameObject.AddComponent<Gearbox>();
        // As a vehicle component, it is collected and initialised by the dozer's controller in
        // Start.
        SensorControllerComponent sensor = dozer.gameObject.AddComponent<SensorControllerComponent>();
        AGXCollisionWithTerrain terrainContacts = terrain.GetComponent<AGXCollisionWithTerrain>();
        // At y 0.5 it is given below as the blade's ground level reference and the ripper's
        // reference object.
        Transform groundReference = Create("GroundReference", dozer.transform, 0, 0.5f, 0).transform;

        blade = AddCollider(Create("Blade", dozer.transform, 0, 1, 3), new Vector3(0, 1, 3), new Vector3(3, 1, 0.5f));
        // AGXCollisionWithTerrain.ListHasTag compares against this exact string.
        blade.gameObject.tag = "Bucket";
        blade.transform.right = new Vector3(0.98f, 0.2f, 0);
        bladeFX = blade.gameObject.AddComponent<BladeParticlesFXDescriptor>();
        bladeFX.stones = Particles("Stones", blade, new Vector3(0, 0, 1.5f), new Vector3(3, 1, 1));
        bladeFX.stonesSmoke = Particles("StonesSmoke", blade, Vector3.zero, new Vector3(1, 1, 1));
        bladeFX.ambiental = Particles("Ambiental", blade, Vector3.zero, new Vector3(1, 1, 1));
        bladeFX.groundLevelReference = groundReference;
        // The blade at y 1 is 0.5 above the reference at y 0.5, which is half of this maximum; the
        // minimum stays 0.
        bladeFX.maxRelativeHeight = 1;
        bladeFX.maxShapeY = 2;
        bladeFX.tiltHeightFactor = 0.5f;
        bladeFX.reversePositionZ = -1.5f;
        bladeFX.reverseScaleY = 2;
        bladeFX.leftCornerTransform = Create("LeftCorner", blade.transform, -1.5f, 0.9f, 3).transform;
        // The corners differ in height by 0.9 - 0.7 = 0.2, which is half of the 0.4 maximum set
        // below.
        bladeFX.rightCornerTransform = Create("RightCorner", blade.transform, 1.5f, 0.7f, 3).transform;
        bladeFX.maxCornerHeightDifference = 0.4f;
        bladeFX.minScaleReduction = 0.5f;
        bladeFX.maxScaleReduction = 1;
        bladeFX.minScaleX = 1;
        bladeFX.minOffsetX = 0.5f;
        bladeFX.maxOffsetX = 1;
        BladeParticlesFXComponent bladeComponent = dozer.gameObject.AddComponent<BladeParticlesFXComponent>();
        // Set returns its component, so the three private fields are filled in one chained call.
        Set(Set(Set(bladeComponent, "collisionWithTerrain", terrainContacts), "sensorControllerComponent", sensor), "descriptor", bladeFX);

        // The ripper sits behind the dozer at z -3; at y 0.3 it is 0.2 below the reference, inside
        // the minimum of -1.
        ripper = AddCollider(Create("Ripper", dozer.transform, 0, 0.3f, -3), new Vector3(0, 0.3f, -3), new Vector3(0.2f, 1, 0.2f));
        ripper.gameObject.tag = "Ripper";
        ripperFX = ripper.gameObject.AddComponent<RipperParticlesFXDescriptor>();
        ripperFX.stones = Particles("RipperStones", ripper, new Vector3(0.2f, 0, 0.5f), new Vector3(1, 1, 1));
        ripperFX.stonesSmoke = Particles("RipperSmoke", ripper, Vector3.zero, new Vector3(1, 1, 1));
        ripperFX.ambiental = Particles("RipperAmbiental", ripper, Vector3.zero, new Vector3(1, 1, 1));
        ripperFX.referenceObject = groundReference;
        ripperFX.minRelativeHeight = -1;
        ripperFX.maxShapePositionY = 1;
        ripperFX.reversePositionZ = -0.5f;
        RipperParticlesFXComponent ripperComponent = dozer.gameObject.AddComponent<RipperParticlesFXComponent>();
        Set(Set(Set(ripperComponent, "collisionWithTerrain", terrainContacts), "sensorControllerComponent", sensor), "descriptor", ripperFX);

        forklift = Vehicle(Create("Forklift", null, 10, 0, 0));
        forklift.engine.idleRpmTorque = 120;
        forklift.engine.peakRpmTorque = 200;
        forklift.engine.peakRpm = 1800;
        forklift.engine.maxRpm = 2600;
        AddCollider(forklift.gameObject, new Vector3(10, 1, 0), new Vector3(2, 2, 4));
        forklift.gameObject.AddComponent<DummyFuelTank>();
        LiftTurtleMode turtle = forklift.gameObject.AddComponent<LiftTurtleMode>();
        // These are four private floats, boxed with the f suffix for the same reason as capacity.
        Set(Set(Set(Set(turtle, "turtleTorque", 60f), "turtlePeakTorque", 100f), "turtlePeakRPM", 900f), "turtleMaxRPM", 1200f);
        forklift.gameObject.AddComponent<VehicleSizeTest>();
        // A sensor on another layer, which the vehicle's size leaves out.
        AddCollider(Create("ProximitySensor", forklift.transform, 10, 1, 4), new Vector3(10, 1, 4), new Vector3(1, 1, 4)).gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        forks = AddCollider(Create("Forks", forklift.transform, 10, 0.5f, 2.5f), new Vector3(10, 0.5f, 2.5f), new Vector3(1, 0.2f, 1));
        ForkPalletController forkController = forks.gameObject.AddComponent<ForkPalletController>();
        // Each handler only records a line in forkEvents, naming the pallet or the struck object
        // where one is passed.
        forkController.OnPalletIn += p => forkEvents.Add("OnPalletIn " + p.name);
        forkController.OnPalletOut += () => forkEvents.Add("OnPalletOut");
        forkController.OnDamagedLoad += () => forkEvents.Add("OnDamagedLoad");
        forkController.OnStopMovement += (o, normal) => forkEvents.Add($"OnStopMovement {o.name} {normal}");

        // The pallet's box spans z 2.5 to 3.5 and the forks' box spans z 2 to 3, so the two
        // overlap by 0.5.
        pallet = AddCollider(Create("Pallet", null, 10, 0.1f, 3), new Vector3(10, 0.1f, 3), new Vector3(1, 0.2f, 1));
        pallet.gameObject.AddComponent<PalletController>();
        // The tags sit on the parents, as the fork's contact rules expect.
        floor = AddCollider(Create("FloorMesh", Tagged("Floor", Tags.Ground), 0, 0, 0), new Vector3(0, -0.05f, 0), new Vector3(100, 0.1f, 100));
        box = AddCollider(Create("Box", Tagged("Boxes", Tags.Box), 10, 1, 5), new Vector3(10, 1, 5), new Vector3(1, 1, 1));
    }

    // Injects every MonoBehaviour, then sends OnEnable and Start.
    public void Start()
    {
        // Injection must come first because VehicleDynamicsController.Start calls its injected
        // vehicle service; Transforms, Colliders and ParticleSystems are not MonoBehaviours and
        // are skipped.
        foreach (GameObject gameObject in objects)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                container.Inject(behaviour);
            }
        }
        // OnEnable reaches every object before any Start runs.
        Send("OnEnable");
        Send("Start");
    }

    public void Send(string message)
    {
        foreach (GameObject gameObject in objects)
        {
            // A message goes only to this object's own components; children get it through their
            // own entries in the list.
            gameObject.SendMessage(message);
        }
    }

    // Sends a collision message to both colliders, each told of the other.
    public void Touch(string message, Collider a, Collider b, params Vector3[] normals)
    {
        // Each normal becomes one contact point, so with no normals the array is empty; both sides
        // receive the same array.
        ContactPoint[] contacts = normals.Select(normal => new ContactPoint { normal = normal }).ToArray();
        a.gameObject.SendMessage(message, new Collision(b, contacts));
        b.gameObject.SendMessage(message, new Collision(a, contacts));
    }

    /// <summary>
    /// Before Start the controller's component list is null, so this throws.
    /// </summary>
    public IFuelTank FuelTank => forklift.GetComponent<VehicleDynamicsController>().GetVehicleComponent<IFuelTank>();

    private GameObject Create(string name, Transform parent, float x, float y, float z)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.position = new Vector3(x, y, z);
        objects.Add(gameObject);
        return gameObject;
    }

    private VPVehicleController Vehicle(GameObject gameObject)
    {
        gameObject.AddComponent<VehicleDynamicsController>();
        return gameObject.AddComponent<VPVehicleController>();
    }

    private Transform Tagged(string name, Tags tag)
    {
        GameObject gameObject = Create(name, null, 0, 0, 0);
        gameObject.AddComponent<MultiTag>().tags = new[] { tag };
        return gameObject.transform;
    }

    private static Collider AddCollider(GameObject gameObject, Vector3 center, Vector3 size)
    {
        Collider collider = gameObject.AddComponent<Collider>();
        collider.bounds = new Bounds(center, size);
        return collider;
    }

    private ParticleSystem Particles(string name, Component owner, Vector3 shapePosition, Vector3 shapeScale)
    {
        ParticleSystem particles = Create(name, owner.transform, 0, 0, 0).AddComponent<ParticleSystem>();
        // shape is a struct, but writes through this copy reach the particle system itself.
        ParticleSystem.ShapeModule shape = particles.shape;
        shape.position = shapePosition;
        shape.scale = shapeScale;
        return particles;
    }

    // Sets a serialized field, as the scene file would.
    public static T Set<T>(T component, string field, object value)
    {
        // The field is looked up on typeof(T), so it must be a non-public instance field declared
        // on T itself. An unknown name gives null and SetValue throws NullReferenceException, and
        // a value of the wrong type throws ArgumentException.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }
}
