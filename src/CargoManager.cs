using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The load the vehicle carries. Each change of it raises OnLoadChanged.
/// </summary>
public class CargoManager : MonoBehaviour, ICargo
{
    [SerializeField] private float capacity;

    private float payload;

    public event System.Action OnLoadChanged;

    public float Payload
    {
        get
        {
            return payload;
        }
        set
        {
            payload = value;
            OnLoadChanged?.Invoke();
        }
    }

    public float FillLevel()
    {
        return payload / capacity;
    }
}
