/*
 * Scales a vehicle's retarder torque and wheel friction by how full its cargo is, and recalculates
 * whenever the cargo reports a load change. Setup waits for the vehicle service's ready callback,
 * stops early in instructor mode or when the payload is 0, and reads the retarder's base torques
 * once. UpdateRetarder then always scales from those stored values.
 */
using TellaDor.SimulatorModes;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Zenject;

public class CargoAndRetarder : MonoBehaviour
{
	public float friction = .65f;

	private ICargo cargo;

	private IRetarder retarder;

	/// <summary>
	/// Base torques are read once in OnVehicleReady, and UpdateRetarder multiplies these rather
	/// than the retarder's current values, so repeated load changes never compound the scaling.
	/// </summary>
	private float maxTorque;
	private float peakTorque;

	private IVehicleService vs;
	private ISimulatorModes simMode;
	private bool initialized = false;

	[Inject]
	private void Inject(IVehicleService vehicleService, ISimulatorModes simulatorModes)
	{
		this.vs = vehicleService;
		this.simMode = simulatorModes;
		vehicleService.SubscribeVehicleReady(() => this.OnVehicleReady());
	}

	private void OnVehicleReady()
	{
		if (simMode.IsInstructorMode())
		{
			return;
		}

		cargo = gameObject.GetComponent<CargoManager>();
		if (cargo.Payload == 0)
		{
			return;
		}

		retarder = vs.MainVehicle.Dynamics.GetInteriorComponent<IRetarder>();

		// The first vehicle in the service that exposes an ICargo replaces the CargoManager found
		// above as the cargo source.
		foreach (IUserVehicle vehicle in vs)
        {
			ICargo vehicleCargo = vehicle.Dynamics.GetInteriorComponent<ICargo>();
            if (vehicleCargo != null)
            {
				cargo = vehicleCargo;
				break;
            }
        }

		retarder = vs.MainVehicle.Dynamics.GetInteriorComponent<IRetarder>();

		if (retarder != null && retarder.HasSettings)
		{
			maxTorque = retarder.MaxTorque;
			peakTorque = retarder.PeakTorque;
		}

		cargo.OnLoadChanged += OnLoadChanged;
		UpdateRetarder();
		initialized = true;
	}

	private void OnLoadChanged()
	{
		UpdateRetarder();
	}

	private void UpdateRetarder()
	{
		if (cargo != null && retarder != null && retarder.HasSettings)
		{
			// PLA-8673: the more charge the more force to break
			// The minimum retarder force is 80% of its max value
			// [0% -> 100%]
			float fillLevel = cargo.FillLevel();
			// The level runs from 0.8 at fill 0 through 0.9 at fill 0.5 to 1.0 at fill 1.
			float retarderLevel = 0.8f + (fillLevel * 20 / 100);

			retarder.MaxTorque = maxTorque * retarderLevel;
			retarder.PeakTorque = peakTorque * retarderLevel;
		}

        foreach (IUserVehicle vehicle in this.vs)
        {
			// Lerp clamps the fill level to 0..1, so with friction 0.65 a half-full load gives a
			// multiplier of 0.825 on every wheel.
			float frictionMultiplier = Mathf.Lerp(1, friction, cargo.FillLevel());
			VPTireFrictionMultiplier.SetFrictionMultiplierInAllWheels(vehicle.Dynamics.VehicleBase, frictionMultiplier);
        }
    }

	private void OnDestroy()
	{
		// The load-change subscription exists only when OnVehicleReady ran to its end, so early
		// returns leave nothing to remove.
		if (initialized)
		{
			cargo.OnLoadChanged -= OnLoadChanged;
		}
	}
}
