/*
 * Fuel tank contract: read-only figures for consumption, emissions, capacity, quantity, fill rate
 * and range, checks of the fill level, and three ways to set the level. Program sets the tank
 * empty and then full, and reads FillRate, Quantity, Range and Consumption back.
 */
namespace VehicleDynamics
{
    public interface IFuelTank
    {
        float FuelRate { get; }
        bool SufficientSpeed { get; }
        bool SufficientMeanSpeed { get; }
        float Consumption { get; }
        float ConsumptionInKmPerLiter { get; }
        float ConsumptionInLitersPerHour { get; }
        float MeanConsumption { get; }
        float MeanConsumptionLitersPerHour { get; }
        float MeanConsumptionInKmPerLiter { get; }
        float DeltaConsumption { get; }
        float AccumulatedConsumption { get; }
        float EmissionsCo2 { get; }
        float AccumulateEmissionsCo2InKg { get; }
        float EmissionsInGramsPerKm { get; }
        float MeanEmissionsInGramsPerKm { get; }
        float Capacity { get; }
        float Quantity { get; }
        float FillRate { get; }
        float Range { get; }

        bool IsFull();
        bool IsEmpty();
        bool IsFine();
        bool IsMedium();
        bool IsReserve();
        void SetFillRate(float rate);
        void SetFull();
        void SetEmpty();
    }
}
