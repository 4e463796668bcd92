namespace BatteryPack.SwCAD.UI
{
    /// <summary>
    /// Control ID constants for the PMP dialog.
    /// </summary>
    internal static class CtrlIds
    {
        // ── Mode ─────────────────────────────────────────────────────────────────
        public const int Mode = 1;

        // ── Requirements ─────────────────────────────────────────────────────────
        public const int Voltage = 10;
        /// <summary>
        /// Voltage and Capacity each name either the editable box or the read-only box, never both,
        /// because each layout builds only one.
        /// </summary>
        public const int Capacity = 11;
        /// <summary>
        /// Used only for the read-only energy box in the Pack Output group.
        /// </summary>
        public const int Energy = 12;

        // ── Cell selection ───────────────────────────────────────────────────────
        public const int Company = 16;
        public const int Country = 17;
        public const int Chemistry = 20;
        public const int CellVoltage = 21;
        public const int CellCapacity = 22;
        public const int CellForm = 26;

        // ── Electrical config ────────────────────────────────────────────────────
        public const int SeriesCount = 30;
        public const int ParallelCount = 31;
        public const int TotalCells = 32;   // read-only, adjacent to Parallel count

        // ── Layout ────────────────────────────────────────────────────────────────
        public const int SelectGeometry = 50;
        public const int Layout = 51;   // combobox — all valid layouts for current cell count
        public const int LayoutWarning = 52;
    }
}
