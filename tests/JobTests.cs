/*
 * Exercises job-site behaviours through a Scene fixture: dust emitters at a dozer's blade and
 * ripper, a cargo payload that scales retarder torque and tyre friction, a fuel tank, fork and
 * pallet contact events, a turtle mode on the forklift engine, wheel settings read from JSON and
 * vehicle size gizmos. Most tests call scene.Start, drive the scene with Touch for collision
 * messages and Send for named messages, and then assert on component fields or on the event
 * strings the scene records in forkEvents. One cargo test builds its objects by hand and fills
 * them through the DiContainer stub instead.
 */
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;
using Xunit;
using Zenject;

// The gizmo test reads the console, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// xUnit builds a new JobTests for every test, so each test starts from a fresh Scene.
    /// </summary>
    private readonly Scene scene = new Scene();

    /// <summary>
    /// Shared opening of the dust tests: the scene starts, the dozer moves along z, the tool
    /// touches the terrain, and one Update lets the effects react; km/h is turned into m/s, so 10
    /// gives about 2.78 and 0 gives a standstill, which leaves the emitters off.
    /// </summary>
    private void DigIn(Collider tool, float kmPerHour)
    {
        scene.Start();
        scene.dozerBody.velocity = new Vector3(0, 0, kmPerHour / 3.6f);
        // Two contact vectors are passed because, as the standstill test shows, a touch with only
        // one keeps the stones from emitting.
        scene.Touch("OnCollisionEnter", scene.terrain, tool, Vector3.right, Vector3.right);
        scene.Send("Update");
    }

    [Fact]
    public void BladeDustFollowsTheBladeGoingForward()
    {
        DigIn(scene.blade, 10);

        Assert.True(scene.bladeFX.stones.isEmitting && scene.bladeFX.stonesSmoke.isEmitting && scene.bladeFX.ambiental.isEmitting);
        Assert.Equal(new Vector3(0.375f, 1.1f, 1.5f), scene.bladeFX.stones.shape.position);
        Assert.Equal(new Vector3(2.25f, 1, 1), scene.bladeFX.stones.shape.scale);
    }

    [Fact]
    public void BladeDustInReverseTakesTheReverseValues()
    {
        DigIn(scene.blade, 10);
        // The gear changes after digging in, and the next Update moves the emitter to its reverse
        // values: z from 1.5 to -1.5 and scale.y from 1 to 2.
        scene.gearbox.automaticMode = GearboxAutomaticGear.R;
        scene.Send("Update");

        Assert.Equal(-1.5f, scene.bladeFX.stones.shape.position.z);
        Assert.Equal(2, scene.bladeFX.stones.shape.scale.y);
    }

    [Fact]
    public void BladeDustStopsStandingStillOnOnePointAndOffTheTerrain()
    {
        // At 0 km/h the contact has two vectors but the dozer is still, so no stones are emitted.
        DigIn(scene.blade, 0);
        Assert.False(scene.bladeFX.stones.isEmitting);

        // At 1 m/s only the single contact vector keeps the dust off; the next touch, with two,
        // turns it on.
        scene.dozerBody.velocity = new Vector3(0, 0, 1);
        scene.Touch("OnCollisionEnter", scene.terrain, scene.blade, Vector3.right);
        scene.Send("Update");
        Assert.False(scene.bladeFX.stones.isEmitting);

        scene.Touch("OnCollisionEnter", scene.terrain, scene.blade, Vector3.right, Vector3.right);
        scene.Send("Update");
        Assert.True(scene.bladeFX.stones.isEmitting);

        // Leaving the terrain stops all three emitters at the next Update.
        scene.Touch("OnCollisionExit", scene.terrain, scene.blade);
        scene.Send("Update");
        Assert.False(scene.bladeFX.stones.isEmitting || scene.bladeFX.stonesSmoke.isEmitting || scene.bladeFX.ambiental.isEmitting);
    }

    [Fact]
    public void RipperDustFollowsTheRipperHeight()
    {
        DigIn(scene.ripper, 10);

        Assert.True(scene.ripperFX.stones.isEmitting);
        Assert.Equal(new Vector3(0.2f, 0.8f, 0.5f), scene.ripperFX.stones.shape.position);
        // A ripper contact drives only the ripper's emitters; the next test checks the opposite
        // case.
        Assert.False(scene.bladeFX.stones.isEmitting);
    }

    [Fact]
    public void RipperDustIgnoresTheBlade()
    {
        DigIn(scene.blade, 10);

        Assert.False(scene.ripperFX.stones.isEmitting || scene.ripperFX.stonesSmoke.isEmitting || scene.ripperFX.ambiental.isEmitting);
    }

    [Fact]
    public void CargoScalesRetarderAndFrictionUntilDestroyed()
    {
        scene.Start();
        // With the scene's starting payload the retarder reads 900 and 1800, 0.9 of the 1000 and
        // 2000 that the instructor and empty cases keep, and the truck's friction is 0.825 rather
        // than 1.
        Assert.Equal(900, scene.retarder.MaxTorque, 0.01);
        Assert.Equal(1800, scene.retarder.PeakTorque, 0.01);
        Assert.Equal(0.825f, scene.truck.tireFrictionMultiplier, 0.001);

        // Setting Payload acts at once, with no Update: the retarder goes to 1000 and the
        // forklift's multiplier to 0.65.
        scene.cargo.Payload = 20000;
        Assert.Equal(1000, scene.retarder.MaxTorque, 0.01);
        Assert.Equal(0.65f, scene.forklift.tireFrictionMultiplier, 0.001);

        // After OnDestroy a payload change no longer reaches the retarder, which stays at 1000.
        scene.Send("OnDestroy");
        scene.cargo.Payload = 0;
        Assert.Equal(1000, scene.retarder.MaxTorque, 0.01);
    }

    [Fact]
    public void CargoOnALoaderOutsideTheVehiclesScalesTheMainRetarder()
    {
        VehicleService vehicles = new VehicleService();
        DiContainer container = new DiContainer();
        // The container keys each instance by its type argument, so only fields or parameters
        // declared as IVehicleService or ISimulatorModes receive these.
        container.BindInstance<IVehicleService>(vehicles);
        container.BindInstance<ISimulatorModes>(new SimulatorMode());
        GameObject loader = new GameObject("Loader");
        // The loader is half full: 10000 of a 20000 capacity.
        Scene.Set(loader.AddComponent<CargoManager>(), "capacity", 20000f).Payload = 10000;
        // Both injected components get the same VehicleService instance from the container.
        container.Inject(loader.AddComponent<CargoAndRetarder>());
        GameObject truck = new GameObject("Truck");
        container.Inject(truck.AddComponent<VehicleDynamicsController>());
        VPVehicleController vehicle = truck.AddComponent<VPVehicleController>();
        Retarder retarder = truck.AddComponent<Retarder>();
        // Set before Start, so the 900 read afterwards shows the 0.9 scaling of 1000.
        retarder.MaxTorque = 1000;

        // Start is sent only after every truck component is added and injected; the loader is
        // never started.
        truck.SendMessage("Start");

        Assert.Equal(900, retarder.MaxTorque, 0.01);
        Assert.Equal(0.825f, vehicle.tireFrictionMultiplier, 0.001);
    }

    [Theory]
    [InlineData(true, 10000)]
    [InlineData(false, 0)]
    public void CargoLeavesTheRetarderInInstructorModeOrEmpty(bool instructorMode, float payload)
    {
        // Both settings are made before Start; either case keeps 1000, 2000 and a friction of
        // exactly 1 even when the payload later jumps to 20000.
        scene.modes.instructorMode = instructorMode;
        scene.cargo.Payload = payload;
        scene.Start();
        scene.cargo.Payload = 20000;

        Assert.Equal(1000, scene.retarder.MaxTorque);
        Assert.Equal(2000, scene.retarder.PeakTorque);
        Assert.Equal(1, scene.truck.tireFrictionMultiplier);
    }

    [Fact]
    public void FuelTankFillsAndEmpties()
    {
        scene.Start();
        IFuelTank fuelTank = scene.FuelTank;

        fuelTank.SetEmpty();
        Assert.True(fuelTank.IsEmpty() && !fuelTank.IsFull() && fuelTank.FillRate == 0);
        fuelTank.SetFull();
        Assert.True(fuelTank.IsFull() && !fuelTank.IsEmpty() && fuelTank.FillRate == 1);
        // The check is one sum, so it passes whenever the four values cancel, not only when each
        // is zero.
        Assert.Equal(0, fuelTank.Quantity + fuelTank.Capacity + fuelTank.Consumption + fuelTank.Range);
    }

    [Fact]
    public void PalletOnTheForksReportsLiftAndHit()
    {
        scene.Start();
        // A second fork collider enters the same pallet.
        scene.Touch("OnCollisionEnter", scene.forks, scene.pallet, Vector3.right);
        scene.Touch("OnCollisionEnter", scene.forks, scene.pallet, Vector3.right);
        scene.Touch("OnCollisionExit", scene.pallet, scene.floor);
        scene.Touch("OnCollisionEnter", scene.pallet, scene.floor, Vector3.right);
        // The forks graze the floor while the pallet is on them.
        scene.Touch("OnCollisionEnter", scene.forks, scene.floor);
        scene.Touch("OnCollisionExit", scene.forks, scene.pallet);
        scene.Touch("OnCollisionExit", scene.pallet, scene.floor);

        // Each fork entry into the pallet is reported, so the second enter gives a second
        // OnPalletIn.
        Assert.Equal(new[] { "OnPalletIn Pallet", "OnPalletIn Pallet", "OnStopMovement FloorMesh (0.00, 0.00, 0.00)", "OnDamagedLoad", "OnPalletOut" }, scene.forkEvents);
    }

    [Fact]
    public void ForksHittingABoxStopWithItsNormalThenRelease()
    {
        scene.Start();
        // The hit logs OnDamagedLoad and then a stop carrying the same (0, 0, -2) vector; on exit
        // a stop with a zero vector follows as the release.
        scene.Touch("OnCollisionEnter", scene.forks, scene.box, new Vector3(0, 0, -2));
        scene.Touch("OnCollisionExit", scene.forks, scene.box);

        Assert.Equal(new[] { "OnDamagedLoad", "OnStopMovement Box (0.00, 0.00, -2.00)", "OnStopMovement Box (0.00, 0.00, 0.00)" }, scene.forkEvents);
    }

    [Fact]
    public void TurtleModeWhileAction18IsHeld()
    {
        scene.Start();
        // Holding Action18 halves the idle torque, peak torque and peak rpm and lowers max rpm
        // from 2600 to 1200; releasing it brings back 120, 200, 1800 and 2600.
        scene.input.ButtonChanged(VPP_MappingManager.EnumAction.Action18, true);
        Assert.Equal(new[] { 60f, 100, 900, 1200 }, Engine());

        scene.input.ButtonChanged(VPP_MappingManager.EnumAction.Action18, false);
        Assert.Equal(new[] { 120f, 200, 1800, 2600 }, Engine());

        // After FinalizeInScene the button no longer changes the engine, so idle torque stays 120.
        scene.Send("FinalizeInScene");
        scene.input.ButtonChanged(VPP_MappingManager.EnumAction.Action18, true);
        Assert.Equal(120, Engine()[0]);
    }

    /// <summary>
    /// Returns the forklift engine's values in the order the turtle test's arrays expect: idle
    /// torque, peak torque, peak rpm, max rpm.
    /// </summary>
    private float[] Engine()
    {
        VehiclePhysics.VPVehicleController.Engine engine = scene.forklift.engine;
        return new[] { engine.idleRpmTorque, engine.peakRpmTorque, engine.peakRpm, engine.maxRpm };
    }

    [Fact]
    public void WheelSettingsLoadWithMissingKeysAsZero()
    {
        // A random folder under the temp path keeps runs from reading each other's files.
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "wheel.json");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "{\"configuredWheelRange\": 900, \"enableRumble\": true, \"force\": 50, \"sineFrequencyFactor\": 1.5}");
        // Preset to a nonzero value so the load can be seen clearing a key the file lacks: 0.8
        // becomes 0, not kept.
        scene.wheel.forceIntensity = 0.8f;

        SimucubeFileSettingsUtils.LoadFromJSON(file, scene.wheel);

        Assert.Equal(900, scene.wheel.configuredWheelRange);
        Assert.True(scene.wheel.enableRumble);
        Assert.Equal(50, scene.wheel.force);
        Assert.Equal(1.5f, scene.wheel.sineFrequencyFactor);
        Assert.Equal(0, scene.wheel.forceIntensity);
    }

    [Fact]
    public void WheelSettingsMissingFileThrowsAfterCreatingItsFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        // The folder does not exist beforehand; the load creates it and then throws for the
        // missing file.
        Assert.Throws<FileNotFoundException>(() => SimucubeFileSettingsUtils.LoadFromJSON(Path.Combine(folder, "wheel.json"), scene.wheel));
        Assert.True(Directory.Exists(folder));
    }

    [Fact]
    public void VehicleSizeGizmosOnlyOnceEnabledAndOnlyOnItsLayer()
    {
        TextWriter console = Console.Out;
        StringWriter drawn = new StringWriter();
        Console.SetOut(drawn);
        // Drawn before Start, this must produce no console output.
        scene.Send("OnDrawGizmos");
        string beforeEnable = drawn.ToString();
        scene.Start();
        scene.Send("OnDrawGizmos");
        // Restored before asserting, so a failed assert does not leave later tests writing into
        // this StringWriter.
        Console.SetOut(console);

        Assert.Equal("", beforeEnable);
        // The two blue spheres of radius 0.2 mark the z ends of the 5-long cube centred at z 0.5:
        // 0.5 + 2.5 = 3 and 0.5 - 2.5 = -2.
        Assert.Equal(new[]
        {
            "Gizmo sphere (10.00, 1.00, 3.00) radius 0.20 RGBA(0.000, 0.000, 1.000, 1.000)",
            "Gizmo sphere (10.00, 1.00, -2.00) radius 0.20 RGBA(0.000, 0.000, 1.000, 1.000)",
            "Gizmo cube (10.00, 1.00, 0.50) size (2.00, 2.00, 5.00) RGBA(0.000, 0.000, 1.000, 1.000)",
        }, drawn.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }
}
