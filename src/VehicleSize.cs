using UnityEngine;
using VehiclePhysics;

/// <summary>
/// The box, in vehicle space, that holds the vehicle's colliders on one layer.
/// </summary>
public class VehicleSize
{
    private readonly Transform vehicleTransform;

    public Vector3 Size { get; private set; }
    public Vector3 LocalCenter { get; private set; }

    public VehicleSize(VehicleBase vehicle, string layer)
    {
        vehicleTransform = vehicle.transform;
        int layerIndex = LayerMask.NameToLayer(layer);
        Bounds? box = null;
        foreach (Collider collider in vehicle.GetComponentsInChildren<Collider>())
        {
            if (collider.gameObject.layer != layerIndex)
            {
                continue;
            }
            Bounds local = new Bounds(vehicleTransform.InverseTransformPoint(collider.bounds.center), collider.bounds.size);
            if (box.HasValue)
            {
                local.Encapsulate(box.Value);
            }
            box = local;
        }
        LocalCenter = box.GetValueOrDefault().center;
        Size = box.GetValueOrDefault().size;
    }

    // Middle of the front face, in world space.
    public Vector3 GetFrontPosition()
    {
        return vehicleTransform.TransformPoint(LocalCenter + new Vector3(0, 0, Size.z / 2));
    }

    // Middle of the back face, in world space.
    public Vector3 GetBackPosition()
    {
        return vehicleTransform.TransformPoint(LocalCenter - new Vector3(0, 0, Size.z / 2));
    }
}
