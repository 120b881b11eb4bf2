/*
 * Implements IFuelTank with a tank that only keeps a fill rate. Every consumption, emission,
 * capacity, quantity and range figure reads 0, and the speed and band checks read false. The fill
 * rate starts at 1 and changes only through SetFillRate, which SetFull and SetEmpty call with 1
 * and 0.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;

public class DummyFuelTank : BaseVehicleComponent, IFuelTank
{
    /// <summary>
    /// Not clamped: SetFillRate(1.5f) stores 1.5, FillRate returns it, and IsFull reports false.
    /// </summary>
    float _fillRate = 1.0f;

    public event System.Action OnReserve;

    public float FuelRate
    {
        get
        {
            return 0;
        }
    }

    public bool SufficientSpeed
    {
        get
        {
            return false;
        }
    }

    public bool SufficientMeanSpeed
    {
        get
        {
            return false;
        }
    }

    public float Consumption
    {
        get
        {
            return 0;
        }
    }

    public float ConsumptionInKmPerLiter
    {
        get
        {
            return 0;
        }
    }

    public float ConsumptionInLitersPerHour
    {
        get
        {
            return 0;
        }
    }

    public float MeanConsumption
    {
        get
        {
            return 0;
        }
    }

    public float MeanConsumptionLitersPerHour
    {
        get
        {
            return 0;
        }
    }

    public float MeanConsumptionInKmPerLiter
    {
        get
        {
            return 0;
        }
    }

    public float DeltaConsumption
    {
        get
        {
            return 0;
        }
    }

    public float AccumulatedConsumption
    {
        get
        {
            return 0;
        }
    }

    public float EmissionsCo2
    {
        get
        {
            return 0;
        }
    }

    public float AccumulateEmissionsCo2InKg
    {
        get
        {
            return 0;
        }
    }
    public float EmissionsInGramsPerKm
    {
        get
        {
            return 0;
        }
    }

    public float MeanEmissionsInGramsPerKm
    {
        get
        {
            return 0;
        }
    }

    public float Capacity
    {
        get
        {
            return 0;
        }
    }

    public float Quantity
    {
        get
        {
            return 0;
        }
    }

    public float FillRate
    {
        get
        {
            return _fillRate;
        }
    }

    public float Range
    {
        get
        {
            return 0;
        }
    }

    public bool IsFull()
    {
        // Approximately absorbs float rounding, so 0.9999999 counts as full, while a middle value
        // such as 0.5 makes IsFull and IsEmpty both false.
        return Mathf.Approximately(_fillRate, 1.0f);
    }

    public bool IsEmpty()
    {
        return Mathf.Approximately(_fillRate, 0.0f);
    }

    /// <summary>
    /// Fixed at false, like IsMedium and IsReserve, so callers checking level bands see none of
    /// them for any fill rate.
    /// </summary>
    public bool IsFine()
    {
        return false;
    }

    public bool IsMedium()
    {
        return false;
    }

    public bool IsReserve()
    {
        return false;
    }

    public void SetFillRate(float rate)
    {
        _fillRate = rate;
    }

    public void SetFull()
    {
        SetFillRate(1.0f);
    }

    public void SetEmpty()
    {
        SetFillRate(0.0f);
    }
}
