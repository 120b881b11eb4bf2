/*
 * Drives a scripted session: builds the scene and calls Start once. It then steps through blade
 * and ripper terrain contacts in gears D and R, truck payload changes, the forklift's fuel tank,
 * fork, pallet and box contacts, an Action18 press and release, wheel settings from JSON and a
 * gizmo pass. After each step it prints values read back from the scene. The last block sends
 * OnDestroy and FinalizeInScene before it changes the payload and presses the button again.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;

// The start: builds the scene, runs a few frames and prints what each job produced.
public static class Program
{
    public static void Main(string[] args)
    {
        Scene scene = new Scene();
        scene.Start();

        Console.WriteLine("== Blade and ripper in the terrain at 10 km/h, gear D");
        // 10 / 3.6f turns 10 km/h into about 2.78 m/s; the dozer's sensor multiplies the speed by
        // 3.6 again, so it reads back 10 km/h.
        scene.dozerBody.velocity = new Vector3(0, 0, 10 / 3.6f);
        // Two normals make two contact points, and the terrain counts an object as in contact only
        // from two points on.
        scene.Touch("OnCollisionEnter", scene.terrain, scene.blade, Vector3.right, Vector3.right);
        scene.Touch("OnCollisionEnter", scene.terrain, scene.ripper, Vector3.right, Vector3.right);
        // By now Start has filled each vehicle's component list; an Update sent before Start would
        // loop over a null list and throw.
        scene.Send("Update");
        PrintParticles(scene);
        Console.WriteLine("== Gear R");
        scene.gearbox.automaticMode = GearboxAutomaticGear.R;
        scene.Send("Update");
        PrintParticles(scene);
        Console.WriteLine("== Blade and ripper out of the terrain");
        // With no normals these exits carry no contact points; the terrain just drops both objects
        // from its dictionary.
        scene.Touch("OnCollisionExit", scene.terrain, scene.blade);
        scene.Touch("OnCollisionExit", scene.terrain, scene.ripper);
        scene.Send("Update");
        PrintParticles(scene);

        Console.WriteLine("== Truck ready with a load of 10000 of 20000");
        PrintRetarder(scene);
        Console.WriteLine("== Load changed to 20000");
        // The setter raises OnLoadChanged, and 20000 of the capacity 20000 gives a fill level of
        // 1.
        scene.cargo.Payload = 20000;
        PrintRetarder(scene);

        // Resolved through the forklift's controller as the first of its collected vehicle
        // components that implements IFuelTank.
        IFuelTank fuelTank = scene.FuelTank;
        fuelTank.SetEmpty();
        Console.WriteLine($"== Fuel tank after SetEmpty: FillRate {fuelTank.FillRate}, IsEmpty {fuelTank.IsEmpty()}, IsFull {fuelTank.IsFull()}, Quantity {fuelTank.Quantity}, Range {fuelTank.Range}");
        fuelTank.SetFull();
        Console.WriteLine($"== Fuel tank after SetFull: FillRate {fuelTank.FillRate}, IsEmpty {fuelTank.IsEmpty()}, IsFull {fuelTank.IsFull()}, Consumption {fuelTank.Consumption}");

        Console.WriteLine("== Forks into the pallet, lift it off the floor, set it down, hit the box, back off, out of the pallet");
        Vector3 towardsFork = new Vector3(0, 0, -1);
        scene.Touch("OnCollisionEnter", scene.forks, scene.pallet, towardsFork);
        // Leaving the floor and entering it again stands for lifting the pallet and setting it
        // down.
        scene.Touch("OnCollisionExit", scene.pallet, scene.floor);
        scene.Touch("OnCollisionEnter", scene.pallet, scene.floor, Vector3.right);
        scene.Touch("OnCollisionEnter", scene.forks, scene.box, towardsFork);
        scene.Touch("OnCollisionExit", scene.forks, scene.box);
        scene.Touch("OnCollisionExit", scene.forks, scene.pallet);
        scene.forkEvents.ForEach(e => Console.WriteLine("  " + e));

        Console.WriteLine("== Action18 pressed");
        // A press calls only the Action18 press subscribers; the release below calls only the
        // release ones.
        scene.input.ButtonChanged(VPP_MappingManager.EnumAction.Action18, true);
        PrintEngine(scene);
        Console.WriteLine("== Action18 released");
        scene.input.ButtonChanged(VPP_MappingManager.EnumAction.Action18, false);
        PrintEngine(scene);

        // A first argument overrides the default path, which is relative to the working directory.
        string settingsFile = args.Length > 0 ? args[0] : "src/SimucubeSettings.json";
        Console.WriteLine("== Wheel settings from " + settingsFile);
        // Only a missing file is caught; any other exception ends the run.
        try
        {
            SimucubeFileSettingsUtils.LoadFromJSON(settingsFile, scene.wheel);
            JALTALOR_VPWheelDeviceInput wheel = scene.wheel;
            Console.WriteLine($"  configuredWheelRange {wheel.configuredWheelRange}, forceIntensity {wheel.forceIntensity}, enableRumble {wheel.enableRumble}, force {wheel.force}, sineFrequencyFactor {wheel.sineFrequencyFactor}");
        }
        catch (FileNotFoundException e)
        {
            Console.WriteLine("  Settings not loaded: " + e.Message);
        }

        Console.WriteLine("== Gizmos");
        scene.Send("OnDrawGizmos");

        Console.WriteLine("== Scene ended: load changed to 5000 and Action18 pressed");
        scene.Send("OnDestroy");
        scene.Send("FinalizeInScene");
        scene.cargo.Payload = 5000;
        scene.input.ButtonChanged(VPP_MappingManager.EnumAction.Action18, true);
        PrintRetarder(scene);
        PrintEngine(scene);
    }

    private static void PrintParticles(Scene scene)
    {
        foreach ((string name, ParticleSystem stones, ParticleSystem smoke, ParticleSystem ambiental) in new[]
        {
            ("Blade", scene.bladeFX.stones, scene.bladeFX.stonesSmoke, scene.bladeFX.ambiental),
            ("Ripper", scene.ripperFX.stones, scene.ripperFX.stonesSmoke, scene.ripperFX.ambiental),
        })
        {
            Console.WriteLine($"  {name}: stones {stones.isEmitting}, smoke {smoke.isEmitting}, ambiental {ambiental.isEmitting}, shape position {stones.shape.position} scale {stones.shape.scale}");
        }
    }

    private static void PrintRetarder(Scene scene)
    {
        Console.WriteLine($"  retarder MaxTorque {scene.retarder.MaxTorque}, PeakTorque {scene.retarder.PeakTorque}; tyre friction truck {scene.truck.tireFrictionMultiplier}, dozer {scene.dozer.tireFrictionMultiplier}, forklift {scene.forklift.tireFrictionMultiplier}");
    }

    private static void PrintEngine(Scene scene)
    {
        VPVehicleController.Engine engine = scene.forklift.engine;
        Console.WriteLine($"  idleRpmTorque {engine.idleRpmTorque}, peakRpmTorque {engine.peakRpmTorque}, peakRpm {engine.peakRpm}, maxRpm {engine.maxRpm}");
    }
}
