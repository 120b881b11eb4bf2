/*
 * A debug gizmo: on vehicle enable it builds a VehicleSize for the chosen layer, then draws
 * spheres at its front and back points and a box of its size around its local center.
 */
using UnityEngine;
using UnityEngine.Events;
using VehicleDynamics;
using VehiclePhysics;
using Zenject;

public class VehicleSizeTest : VehicleBehaviour
{
    public string layer = "Default";
    public Color color = Color.blue;

    private VehicleSize vehicleSize;

    public override void OnEnableVehicle()
    {
        this.vehicleSize = new VehicleSize(this.vehicle, this.layer);
    }

    public void OnDrawGizmos()
    {
        if (this.vehicleSize == null)
        {
            return;
        }

        Gizmos.color = this.color;

        Gizmos.DrawSphere(this.vehicleSize.GetFrontPosition(), 0.2f);
        Gizmos.DrawSphere(this.vehicleSize.GetBackPosition(), 0.2f);

        // The cube is drawn in the vehicle's local space so it follows the vehicle's rotation, and
        // the identity reset keeps later gizmo calls in world space.
        Gizmos.matrix = this.vehicle.transform.localToWorldMatrix;
        Gizmos.DrawCube(this.vehicleSize.LocalCenter, this.vehicleSize.Size);
        Gizmos.matrix = Matrix4x4.identity;
    }
}
