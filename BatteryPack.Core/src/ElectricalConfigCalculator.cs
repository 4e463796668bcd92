using System;

namespace BatteryPack.Core
{
    /// <summary>The output a pack must give: voltage (V) and capacity (Ah).</summary>
    public sealed class PackRequirements
    {
        public PackRequirements(double voltage, double capacity)
        {
            Voltage = voltage;
            Capacity = capacity;
        }

        public double Voltage { get; }
        public double Capacity { get; }
    }

    /// <summary>Cells in series (S) and strings in parallel (P).</summary>
    public sealed class ElectricalConfig
    {
        public ElectricalConfig(int seriesCount, int parallelCount)
        {
            SeriesCount = seriesCount;
            ParallelCount = parallelCount;
        }

        public int SeriesCount { get; }
        public int ParallelCount { get; }
    }

    /// <summary>What a pack gives: voltage (V), capacity (Ah) and energy (Wh).</summary>
    public sealed class PackOutput
    {
        /// <summary>
        /// All zeros; used where no pack has been computed.
        /// </summary>
        public static readonly PackOutput Empty = new PackOutput(0, 0, 0);

        public PackOutput(double voltage, double capacityAh, double energyWh)
        {
            Voltage = voltage;
            CapacityAh = capacityAh;
            EnergyWh = energyWh;
        }

        public double Voltage { get; }
        public double CapacityAh { get; }
        public double EnergyWh { get; }
    }

    /// <summary>Series/parallel counts from required output, and pack output from the counts.</summary>
    public static class ElectricalConfigCalculator
    {
        public static ElectricalConfig Calculate(PackRequirements requirements, CellSpec cell, double nominalVoltage)
        {
            // Ceiling so the pack meets or exceeds the need: 48 V at 3.6 V per cell is 13.33,
            // giving 14 in series (50.4 V).
            int series = (int)Math.Ceiling(requirements.Voltage / nominalVoltage);
            // 10 Ah from 3.0 Ah cells is 3.33, giving 4 in parallel (12 Ah).
            int parallel = (int)Math.Ceiling(requirements.Capacity / cell.Capacity);
            // Max(1, …) keeps at least one cell when a requirement is zero or negative.
            return new ElectricalConfig(Math.Max(1, series), Math.Max(1, parallel));
        }

        public static PackOutput CalculateOutput(CellSpec cell, ElectricalConfig config, double nominalVoltage)
        {
            double voltage = config.SeriesCount * nominalVoltage;
            double capacity = config.ParallelCount * cell.Capacity;
            // Energy is V × Ah = Wh: 50.4 V × 12 Ah = 604.8 Wh.
            return new PackOutput(voltage, capacity, voltage * capacity);
        }
    }
}
